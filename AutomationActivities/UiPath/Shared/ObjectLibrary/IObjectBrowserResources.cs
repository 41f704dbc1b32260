namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// The texts the object library's container shows about the object a target is linked to.
    /// </summary>
    internal interface IObjectBrowserResources
    {
        string UIElementText { get; }

        string UIDescriptorText { get; }

        string ScreenText { get; }

        string ApplicationText { get; }

        string CanBeLinkedTooltipText { get; }

        /// <summary>
        /// A format whose argument is the content's display name.
        /// </summary>
        string NotLinkedTooltipText { get; }

        string DropHereText { get; }

        string GetContentDisplayName(string contentName);
    }
}
