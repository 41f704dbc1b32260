using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The scripts embedded in the package that are injected into pages.
    /// </summary>
    internal enum EmbeddedResource
    {
        [ResourcePath("sema.js")]
        SemaJs,

        [ResourcePath("uiaSkeleton.js")]
        UiaSkeleton,

        [ResourcePath("skeleton.html")]
        Skeleton
    }
}
