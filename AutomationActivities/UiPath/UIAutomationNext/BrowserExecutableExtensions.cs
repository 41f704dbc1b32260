using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal static class BrowserExecutableExtensions
    {
        /// <summary>
        /// The file name of the browser's program, as the app attribute of its selectors names it;
        /// null for no browser and for the runtime default.
        /// </summary>
        public static string GetExeName(this NBrowserType browserType) => browserType switch
        {
            NBrowserType.Chrome => "chrome.exe",
            NBrowserType.ChromeForTesting => "chrome.exe",
            NBrowserType.Edge => "msedge.exe",
            NBrowserType.Firefox => "firefox.exe",
            NBrowserType.IE => "iexplore.exe",
            NBrowserType.Safari => "safari.exe",
            _ => null,
        };
    }
}
