namespace UiPath.Core.Activities.Properties
{
    /// <summary>
    /// The strings of the classic UI automation activities, read from UiPath_Core_Activities.resx:
    /// the names of their properties and the messages of their designers.
    /// </summary>
    internal class UiPath_Core_Activities
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("UiPath.Core.Activities.Properties.UiPath_Core_Activities", typeof(UiPath_Core_Activities).Assembly);

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string AllowedCharacters => ResourceManager.GetString("AllowedCharacters", Culture);
        internal static string AlterIfDisabled => ResourceManager.GetString("AlterIfDisabled", Culture);
        internal static string ApiKey => ResourceManager.GetString("ApiKey", Culture);
        internal static string AutomaticallyDownloadWebDriver => ResourceManager.GetString("AutomaticallyDownloadWebDriver", Culture);
        internal static string Browser => ResourceManager.GetString("Browser", Culture);
        internal static string BrowserUserDataNotSupported => ResourceManager.GetString("BrowserUserDataNotSupported", Culture);
        internal static string CaptureScreenshots => ResourceManager.GetString("CaptureScreenshots", Culture);
        internal static string ClickBeforeTyping => ResourceManager.GetString("ClickBeforeTyping", Culture);
        internal static string CommunicationMethod => ResourceManager.GetString("CommunicationMethod", Culture);
        internal static string ContinueOnError => ResourceManager.GetString("ContinueOnError", Culture);
        internal static string CustomBrowserOnlyByWebDriver => ResourceManager.GetString("CustomBrowserOnlyByWebDriver", Culture);
        internal static string CustomExePath_Chrome => ResourceManager.GetString("CustomExePath_Chrome", Culture);
        internal static string CustomExePath_Chrome_Description => ResourceManager.GetString("CustomExePath_Chrome_Description", Culture);
        internal static string CustomExePath_Edge => ResourceManager.GetString("CustomExePath_Edge", Culture);
        internal static string CustomExePath_Edge_Description => ResourceManager.GetString("CustomExePath_Edge_Description", Culture);
        internal static string DefaultOCREngine => ResourceManager.GetString("DefaultOCREngine", Culture);
        internal static string DelayAfter => ResourceManager.GetString("DelayAfter", Culture);
        internal static string DelayBefore => ResourceManager.GetString("DelayBefore", Culture);
        internal static string DelayBetweenKeys => ResourceManager.GetString("DelayBetweenKeys", Culture);
        internal static string DelayBetweenPagesMS => ResourceManager.GetString("DelayBetweenPagesMS", Culture);
        internal static string DelayMS => ResourceManager.GetString("DelayMS", Culture);
        internal static string DeniedCharacters => ResourceManager.GetString("DeniedCharacters", Culture);
        internal static string DoubleClickImageWithBodyFactoryDisplayName => ResourceManager.GetString("DoubleClickImageWithBodyFactoryDisplayName", Culture);
        internal static string DoubleClickOCRTextWithBodyFactoryDisplayName => ResourceManager.GetString("DoubleClickOCRTextWithBodyFactoryDisplayName", Culture);
        internal static string DoubleClickTextWithBodyFactoryDisplayName => ResourceManager.GetString("DoubleClickTextWithBodyFactoryDisplayName", Culture);
        internal static string DoubleClickWithBodyFactoryDisplayName => ResourceManager.GetString("DoubleClickWithBodyFactoryDisplayName", Culture);
        internal static string EmptyField => ResourceManager.GetString("EmptyField", Culture);
        internal static string EnableOpenBrowserRetry_Chrome => ResourceManager.GetString("EnableOpenBrowserRetry_Chrome", Culture);
        internal static string EnableOpenBrowserRetry_Chrome_Description => ResourceManager.GetString("EnableOpenBrowserRetry_Chrome_Description", Culture);
        internal static string EnableOpenBrowserRetry_Edge => ResourceManager.GetString("EnableOpenBrowserRetry_Edge", Culture);
        internal static string EnableOpenBrowserRetry_Edge_Description => ResourceManager.GetString("EnableOpenBrowserRetry_Edge_Description", Culture);
        internal static string Endpoint => ResourceManager.GetString("Endpoint", Culture);
        internal static string ExpandALVHierarchicalTableError => ResourceManager.GetString("ExpandALVHierarchicalTableError", Culture);
        internal static string ExpandALVTreeError => ResourceManager.GetString("ExpandALVTreeError", Culture);
        internal static string ExpandTreeError => ResourceManager.GetString("ExpandTreeError", Culture);
        internal static string ExtraCmdLineArgs_Chrome => ResourceManager.GetString("ExtraCmdLineArgs_Chrome", Culture);
        internal static string ExtraCmdLineArgs_Chrome_Description => ResourceManager.GetString("ExtraCmdLineArgs_Chrome_Description", Culture);
        internal static string ExtraCmdLineArgs_Edge => ResourceManager.GetString("ExtraCmdLineArgs_Edge", Culture);
        internal static string ExtraCmdLineArgs_Edge_Description => ResourceManager.GetString("ExtraCmdLineArgs_Edge_Description", Culture);
        internal static string FirefoxWebDriverUserDataNotSupported => ResourceManager.GetString("FirefoxWebDriverUserDataNotSupported", Culture);
        internal static string GoogleCloudOcrRegion => ResourceManager.GetString("GoogleCloudOcrRegion", Culture);
        internal static string HighlightTime => ResourceManager.GetString("HighlightTime", Culture);
        internal static string Invert => ResourceManager.GetString("Invert", Culture);
        internal static string Language => ResourceManager.GetString("Language", Culture);
        internal static string NewSession => ResourceManager.GetString("NewSession", Culture);
        internal static string OpenBrowserTimeout => ResourceManager.GetString("OpenBrowserTimeout", Culture);
        internal static string Private => ResourceManager.GetString("Private", Culture);
        internal static string Profile => ResourceManager.GetString("Profile", Culture);
        internal static string PropertyHidden => ResourceManager.GetString("PropertyHidden", Culture);
        internal static string PropertyRuntimeBrowser => ResourceManager.GetString("PropertyRuntimeBrowser", Culture);
        internal static string Scale => ResourceManager.GetString("Scale", Culture);
        internal static string Selector => ResourceManager.GetString("Selector", Culture);
        internal static string SendWindowMessages => ResourceManager.GetString("SendWindowMessages", Culture);
        internal static string ShowClosestMatchesInSearchError => ResourceManager.GetString("ShowClosestMatchesInSearchError", Culture);
        internal static string SimulateClick => ResourceManager.GetString("SimulateClick", Culture);
        internal static string SimulateHover => ResourceManager.GetString("SimulateHover", Culture);
        internal static string SimulateType => ResourceManager.GetString("SimulateType", Culture);
        internal static string Target => ResourceManager.GetString("Target", Culture);
        internal static string TimeoutMS => ResourceManager.GetString("TimeoutMS", Culture);
        internal static string Timer => ResourceManager.GetString("Timer", Culture);
        internal static string Url => ResourceManager.GetString("Url", Culture);
        internal static string UserDataFolderMode => ResourceManager.GetString("UserDataFolderMode", Culture);
        internal static string UserDataFolderPath => ResourceManager.GetString("UserDataFolderPath", Culture);
        internal static string WaitBefore => ResourceManager.GetString("WaitBefore", Culture);
        internal static string WaitForReady => ResourceManager.GetString("WaitForReady", Culture);
        internal static string WebDriverAvailableError => ResourceManager.GetString("WebDriverAvailableError", Culture);
    }
}
