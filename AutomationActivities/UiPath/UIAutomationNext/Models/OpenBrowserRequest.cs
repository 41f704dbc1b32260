using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// A browser to open from the designer: which one, at which address, with which user data
    /// folder and flags, how long to wait for it and whether its web driver may be downloaded.
    /// </summary>
    internal class OpenBrowserRequest : IOpenBrowserRequest
    {
        public NBrowserType BrowserType { get; set; }

        public string Url { get; set; }

        public BrowserUserDataFolderMode FolderMode { get; set; }

        public string FolderPath { get; set; }

        public NBrowserFlags BrowserFlags { get; set; }

        /// <summary>Seconds.</summary>
        public int Timeout { get; set; }

        public bool AutomaticallyDownloadWebDriver { get; set; }
    }
}
