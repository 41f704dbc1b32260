/*
 * Names the host in which the web selection helper runs.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands
{
    internal enum WebSelectionHelperHost
    {
        SelectionWebPage,
        StudioWebPopup,
        WebViewHelperWindow
    }
}
