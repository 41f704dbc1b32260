namespace UiPath.UIAutomationNext.Activities.Design.Properties
{
    /// <summary>
    /// The strings of the designers: the package's strings, and those of Resources.resx.
    /// </summary>
    internal class Resources : global::UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static new global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("UiPath.UIAutomationNext.Activities.Design.Properties.Resources", typeof(Resources).Assembly);

        internal static new global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string BrowserTypeChromeDescription => ResourceManager.GetString("BrowserTypeChromeDescription", Culture);
        internal static string BrowserTypeDefaultBrowserOSDescription => ResourceManager.GetString("BrowserTypeDefaultBrowserOSDescription", Culture);
        internal static string BrowserTypeEdgeDescription => ResourceManager.GetString("BrowserTypeEdgeDescription", Culture);
        internal static string BrowserTypeFirefoxDescription => ResourceManager.GetString("BrowserTypeFirefoxDescription", Culture);
        internal static string BrowserTypeNoneDescription => ResourceManager.GetString("BrowserTypeNoneDescription", Culture);
        internal static string Chrome => ResourceManager.GetString("Chrome", Culture);
        internal static string DefaultOSBrowser => ResourceManager.GetString("DefaultOSBrowser", Culture);
        internal static string Edge => ResourceManager.GetString("Edge", Culture);
        internal static string Firefox => ResourceManager.GetString("Firefox", Culture);
        internal static string NBrowserTypeNone => ResourceManager.GetString("NBrowserTypeNone", Culture);
        internal static string OpenApplicationQuestion => ResourceManager.GetString("OpenApplicationQuestion", Culture);
        internal static string SelectionHelperStateNoTarget => ResourceManager.GetString("SelectionHelperStateNoTarget", Culture);
        internal static string TargetMenuRemoveInformativeScreenshot => ResourceManager.GetString("TargetMenuRemoveInformativeScreenshot", Culture);
        internal static string SelectionHelperStateTargetFound => ResourceManager.GetString("SelectionHelperStateTargetFound", Culture);
    }
}
