using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    /// <summary>
    /// Reads the expression that stands for the system's default browser (the one the activity
    /// factory writes) as the browser it names on this machine.
    /// </summary>
    internal static class DefaultSystemBrowserExpressionParser
    {
        public static bool TryGet(string expressionText, out object defaultBrowser)
        {
            if (expressionText?.Trim() == DefaultSystemBrowser.GetExpressionText())
            {
                defaultBrowser = DefaultSystemBrowser.BrowserType;
                return true;
            }

            defaultBrowser = null;
            return false;
        }
    }
}
