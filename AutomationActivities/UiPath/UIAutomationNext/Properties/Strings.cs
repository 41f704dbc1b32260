using System.Globalization;

namespace UiPath.UIAutomationNext.Properties
{
    /// <summary>
    /// Messages of the package resources that take arguments, formatted in the resources' culture.
    /// </summary>
    internal static class Strings
    {
        public static string GetSemanticBrowserNotSupportedError(string activityName) =>
            string.Format(UiPath_UIAutomationNext.Culture ?? CultureInfo.CurrentCulture,
                UiPath_UIAutomationNext.ResourceManager.GetString("SemanticBrowserNotSupportedError", UiPath_UIAutomationNext.Culture),
                activityName);
    }
}
