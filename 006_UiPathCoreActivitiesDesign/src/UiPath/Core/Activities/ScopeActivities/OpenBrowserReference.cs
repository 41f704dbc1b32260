using System.Activities;
using UiPath.Shared.ObjectLibrary;

namespace UiPath.Core.Activities.ScopeActivities
{
    /// <summary>
    /// The object library entry of the page an open browser activity opens.
    /// </summary>
    public class OpenBrowserReference : IObjectReference, IHasSelector
    {
        public InArgument<string> Selector { get; set; }
        public InArgument<string> Url { get; set; }
        public BrowserType BrowserType { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        internal static SerializationInfo SerializationInfo { get; } = new SerializationInfo("OpenTargetBrowser");

        public static OpenBrowserReference FromOpenBrowser(OpenBrowser openBrowser)
        {
            return openBrowser == null ? null : new OpenBrowserReference
            {
                Url = openBrowser.Url,
                BrowserType = openBrowser.BrowserType,
                InformativeScreenshot = openBrowser.InformativeScreenshot,
                Reference = openBrowser.Reference,
                ContentHash = openBrowser.ContentHash,
            };
        }

        internal OpenBrowserReference ShallowCopy() => (OpenBrowserReference)MemberwiseClone();

        IObjectReference IObjectReference.ShallowCopy() => ShallowCopy();
    }
}
