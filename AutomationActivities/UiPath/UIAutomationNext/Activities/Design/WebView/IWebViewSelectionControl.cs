/*
 * Exposes only the process id behind a web view selection control.
 */
namespace UiPath.UIAutomationNext.Activities.Design.WebView
{
    internal interface IWebViewSelectionControl
    {
        int GetProcessId();
    }
}
