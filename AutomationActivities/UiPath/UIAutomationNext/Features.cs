namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Feature switches of the activities; each is on unless the host turns it off.
    /// </summary>
    internal static class Features
    {
        public static bool EnableTextFindAll { get; set; } = true;

        public static bool EnablePrintWindowScreenshot { get; set; } = true;

        public static bool EnableComputerVision { get; set; } = true;

        public static bool EnableUserConnection { get; set; } = true;

        public static bool EnableLLMForSemanticActivities { get; set; } = true;

        public static bool EnableDebuggerBannerDetection { get; set; } = true;

        public static bool EnforceWebScreenshot { get; set; } = true;

        public static bool AutoCreateApplicationCard { get; set; } = true;

        public static bool EnableSelectionHelperWebView { get; set; } = true;
    }
}
