namespace UiPath.UIAutomationNext.Enums
{
    [System.Flags]
    public enum NBrowserFlags
    {
        None = 0,
        NoExtensions = 1 << 0,
        CreateIncognito = 1 << 1,
        InPrivate = CreateIncognito,
        UseBrowserDrivers = 1 << 2,
        WebDriver = 1 << 3,
        AttachToCurrentSession = 1 << 4,
        /// <summary>
        /// Brings the browser window that shows the opened page to the front.
        /// </summary>
        NBF_SWITCH_WINDOW = 1 << 5,
    }
}
