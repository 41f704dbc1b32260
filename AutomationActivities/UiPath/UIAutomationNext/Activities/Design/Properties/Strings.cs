namespace UiPath.UIAutomationNext.Activities.Design.Properties
{
    /// <summary>
    /// The package's formatted messages under the name the designers read them by.
    /// </summary>
    internal static class Strings
    {
        public static string GetSemanticBrowserNotSupportedError(string activityName) =>
            global::UiPath.UIAutomationNext.Properties.Strings.GetSemanticBrowserNotSupportedError(activityName);
    }
}
