using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A request to open a browser: which one, at which address, with which user data folder and
    /// flags.
    /// </summary>
    internal interface IOpenBrowserRequest
    {
        NBrowserType BrowserType { get; }

        string Url { get; }

        BrowserUserDataFolderMode FolderMode { get; }

        string FolderPath { get; }

        NBrowserFlags BrowserFlags { get; }
    }
}
