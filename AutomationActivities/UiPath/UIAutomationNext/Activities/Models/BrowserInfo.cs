/*
 * Pairs a browser name with its NBrowserType and with the classic BrowserType of the same member
 * name. Chrome is used when no classic member has that name.
 */
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class BrowserInfo
    {
        public BrowserInfo(string name, NBrowserType browserType)
        {
            Name = name;
            BrowserType = browserType;
            ClassicBrowserType = System.Enum.TryParse(browserType.ToString(), out Core.BrowserType classic) ? classic : Core.BrowserType.Chrome;
        }
        public string Name { get; }
        public NBrowserType BrowserType { get;}
        public Core.BrowserType ClassicBrowserType { get; }
    }
}
