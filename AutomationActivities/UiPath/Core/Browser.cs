namespace UiPath.Core
{
    /// <summary>
    /// A browser tab the classic activities opened or attached to, which the browser activities act
    /// on: the tab's element, and the browser it is in.
    /// </summary>
    public class Browser : UiElement
    {
        internal Browser(UiNode tab, BrowserType browserName)
            : base(tab)
        {
            BrowserName = browserName;
        }

        public BrowserType BrowserName { get; }

        internal IUiBrowser DriverBrowser => DriverNode?.GetBrowser();
    }
}
