using System.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the browser tab a browser scope attaches to.
    /// </summary>
    public class TargetBrowserReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public BrowserType BrowserType { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("TargetBrowser");

        public static TargetBrowserReference FromBrowserScope(BrowserScope browserScope)
        {
            return browserScope == null ? null : new TargetBrowserReference
            {
                Selector = browserScope.Selector,
                BrowserType = browserScope.BrowserType,
                InformativeScreenshot = browserScope.InformativeScreenshot,
                Reference = browserScope.Reference,
                ContentHash = browserScope.ContentHash,
            };
        }

        internal TargetBrowserReference ShallowCopy() => (TargetBrowserReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();
    }
}
