namespace UiPath.Core.Activities
{
    /// <summary>
    /// The keys of the package's project settings: the package, the section and the setting's
    /// name, dot separated, such as UiPath.UiAutomation.Activities.Browser.NativeWebView2.
    /// </summary>
    public static class Property
    {
        public const string PackageKey = "UiPath.UiAutomation.Activities";

        public static string GetKey(string section, string name) => $"{PackageKey}.{section}.{name}";
    }
}
