using UiPath.Core.Activities;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// The sections of the UI automation settings tab; each setting's key is its section's name
    /// and property name.
    /// </summary>
    internal static partial class Settings
    {
        /// <summary>
        /// These classes serve only as a list of names and types. A property's type is the type of
        /// its setting's value, and renaming a class or property changes that setting's key.
        /// </summary>
        private class Generic
        {
            public int DelayBeforeMS { get; set; }
            public int DelayAfterMS { get; set; }
            /// <summary>
            /// ElementExists has a property with the same name. The section name keeps the two keys
            /// apart.
            /// </summary>
            public int TimeoutMS { get; set; }
            public WaitForReady WaitForReady { get; set; }
            public bool AlterIfDisabled { get; set; }
            public bool CaptureScreenshots { get; set; }
            public bool ShowClosestMatchesInSearchError { get; set; }
        }

        private class Browser
        {
            public string BrowserType { get; set; }
            public bool Private { get; set; }
            public bool NewSession { get; set; }
            public bool Hidden { get; set; }
            public bool NativeWebView2 { get; set; }
            public bool EnableWorkaroundForSimulateClickMV3 { get; set; }
            public string CommunicationMethod { get; set; }
            public string UserDataFolderMode { get; set; }
            public string UserDataFolderPath { get; set; }
            public string RuntimeBrowser { get; set; }
            /// <summary>
            /// Settings ending in _Chrome and _Edge are per-browser copies of one option, and each
            /// is stored under its own key.
            /// </summary>
            public string ExtraCmdLineArgs_Chrome { get; set; }
            public string ExtraCmdLineArgs_Edge { get; set; }
            public string CustomExePath_Chrome { get; set; }
            public string CustomExePath_Edge { get; set; }
            public bool EnableOpenBrowserRetry_Chrome { get; set; }
            public bool EnableOpenBrowserRetry_Edge { get; set; }
            /// <summary>
            /// Counted in seconds, unlike the settings ending in MS, which are in milliseconds.
            /// </summary>
            public int OpenBrowserTimeoutSeconds { get; set; }
        }

        private class RobotLogging
        {
            public bool LogTargetInfo { get; set; }
        }

        private class DataScrape
        {
            public int DelayBetweenPagesMS { get; set; }
        }

        private class ElementExists
        {
            public int TimeoutMS { get; set; }
        }

        private class KeyboardEvents
        {
            /// <summary>
            /// MouseEvents also has this property, so keyboard and mouse keep separate values.
            /// </summary>
            public bool SendWindowMessages { get; set; }
            public bool ClickBeforeTyping { get; set; }
            public bool EmptyField { get; set; }
            public bool SimulateType { get; set; }
        }

        private class SAP
        {
            public bool EnforceHardTimeout { get; set; }
            public bool SapAdditionalScaling { get; set; }
            public bool EnableSapMonitoring { get; set; }
        }

        private class MouseEvents
        {
            public bool SendWindowMessages { get; set; }
            public bool SimulateClick { get; set; }
            public bool SimulateHover { get; set; }
        }

        private class Screenshot
        {
            public int WaitBefore { get; set; }
        }

        private class OtherActivities
        {
            public string ExecutionWorld { get; set; }
        }
    }
}
