using System;

namespace UiPath.UIAutomationNext.Enums
{
    /// <summary>
    /// The kinds of project an activity can be offered in; flags, so one factory can name several.
    /// </summary>
    [Flags]
    public enum ActivityFilterType
    {
        None = 0,
        Win32 = 1,
        Uwp = 2,
        Web = 4,
        WebInBrowser = 8,
        BrowserExtension = 16,
        WebJobs = 32,
        Code = 64,
        Build = 128,
        Header = 256,
        DesktopWeb = Win32 | Web,
        All = Win32 | Uwp | Web | WebInBrowser | BrowserExtension | WebJobs | Code | Build | Header,
    }
}
