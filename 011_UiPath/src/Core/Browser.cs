namespace UiPath.Core
{
    /// <summary>
    /// A browser the classic activities opened or attached to, which the browser activities act on.
    /// </summary>
    public class Browser
    {
        internal Browser(IUiBrowser driverBrowser, BrowserType browserName)
        {
            DriverBrowser = driverBrowser;
            BrowserName = browserName;
        }

        public BrowserType BrowserName { get; }

        internal IUiBrowser DriverBrowser { get; }
    }
}
