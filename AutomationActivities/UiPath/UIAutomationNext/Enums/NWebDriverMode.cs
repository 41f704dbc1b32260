namespace UiPath.UIAutomationNext.Enums
{
    public enum NWebDriverMode
    {
        /// <summary>
        /// Default is 0, the driver mode when none is set.
        /// </summary>
        Default,
        AppAndExtension,
        AppOnlyNoExtension,
        ChromeDevTools,
    }
}
