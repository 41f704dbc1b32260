/*
 * Settings for opening a browser: which browser and URL, how its user data folder is chosen, extra
 * command-line arguments, and whether the window is private, hidden or in a new session. The
 * interface reads the mode and switches as one flags value.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    internal class OpenBrowserRequest : IOpenBrowserRequest
    {
        public NBrowserType BrowserType { get; set; }

        public string Url { get; set; }

        public BrowserUserDataFolderMode FolderMode { get; set; }

        public string FolderPath { get; set; }

        public string Arguments { get; set; }

        public bool IsPrivate { get; set; }

        public bool IsHidden { get; set; }

        public bool IsNewSession { get; set; }

        /// <summary>
        /// The numeric value of this mode is cast directly into the browser flags, so its members
        /// have to match the flag bits.
        /// </summary>
        public BrowserCommunicationMethod CommunicationMethod { get; set; }

        /// <summary>
        /// The communication method gives the base flags; a private window and a shared session
        /// add theirs.
        /// </summary>
        NBrowserFlags IOpenBrowserRequest.BrowserFlags =>
            (NBrowserFlags)CommunicationMethod
            | (IsPrivate ? NBrowserFlags.InPrivate : NBrowserFlags.None)
            | (IsNewSession ? NBrowserFlags.None : NBrowserFlags.AttachToCurrentSession);
    }
}
