using System.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the window a window scope or a close window activity attaches to.
    /// </summary>
    public class TargetWindowReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("TargetWindow");

        public static TargetWindowReference FromWindowScope(WindowScope windowScope)
        {
            return windowScope == null ? null : new TargetWindowReference
            {
                Selector = windowScope.Selector,
                InformativeScreenshot = windowScope.InformativeScreenshot,
                Reference = windowScope.Reference,
                ContentHash = windowScope.ContentHash,
            };
        }

        public static TargetWindowReference FromCloseWindow(CloseWindow closeWindow)
        {
            return closeWindow == null ? null : new TargetWindowReference
            {
                Selector = closeWindow.Selector,
                InformativeScreenshot = closeWindow.InformativeScreenshot,
                Reference = closeWindow.Reference,
                ContentHash = closeWindow.ContentHash,
            };
        }

        internal TargetWindowReference ShallowCopy() => (TargetWindowReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();
    }
}
