using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Opens a browser on a page and runs its body in it.
    /// </summary>
    public class OpenBrowser : ScopeActivity, IBrowserContainer
    {
        public InArgument<string> Url { get; set; }
        public OutArgument<Browser> UiBrowser { get; set; }
        public BrowserType BrowserType { get; set; }
        public CommMethod CommunicationMethod { get; set; }
        public bool NewSession { get; set; }
        public InArgument<bool> Private { get; set; }
        public InArgument<bool> Hidden { get; set; }
        public InArgument<bool> AutomaticallyDownloadWebDriver { get; set; }
        public InArgument<int> UserDataFolderMode { get; set; }
        public InArgument<string> UserDataFolderPath { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public string InformativeScreenshot { get; set; }
        public string Reference { get; set; }
        public string ContentHash { get; set; }

        /// <summary>
        /// The selector of the page the activity opens; null without a url.
        /// </summary>
        public string GetComputedSelector(string url) => string.IsNullOrEmpty(url) ? null : $"<html url='{url.Replace("'", "&apos;")}' />";
    }
}
