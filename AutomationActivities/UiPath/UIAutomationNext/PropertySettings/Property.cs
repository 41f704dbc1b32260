using UiPath.UIAutomationNext.Enums;
using CoreProperty = UiPath.Core.Activities.Property;

namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// The project settings the modern activities read, each with its section, its name and the
    /// value it has when the project does not set it. Times are in seconds.
    /// </summary>
    internal static class Property
    {
        private const string RuntimeSection = "Runtime";
        private const string DesignSection = "Design";
        private const string BrowserSection = "Browser";
        private const string ApplicationCardSection = "ApplicationCard";
        private const string LoggingSection = "Logging";
        private const string GenericSection = "Generic";
        private const string ObjectRepositorySection = "ObjectRepository";

        public static readonly ProjectSetting<double> Timeout = Create(RuntimeSection, nameof(Timeout), 30d);
        public static readonly ProjectSetting<double> DelayBefore = Create(RuntimeSection, nameof(DelayBefore), 0.2);
        public static readonly ProjectSetting<double> DelayAfter = Create(RuntimeSection, nameof(DelayAfter), 0.3);
        public static readonly ProjectSetting<bool> AskAtRuntime = Create(RuntimeSection, nameof(AskAtRuntime), false);
        public static readonly ProjectSetting<bool> ShowClosestMatchesInSearchError = Create(RuntimeSection, nameof(ShowClosestMatchesInSearchError), true);
        public static readonly ProjectSetting<bool> WaitPrimaryUntilTimeout = Create(RuntimeSection, nameof(WaitPrimaryUntilTimeout), false);

        public static readonly ProjectSetting<AuditLogLevel> AuditLogLevel = Create(LoggingSection, nameof(AuditLogLevel), Enums.AuditLogLevel.None);
        public static readonly ProjectSetting<RuntimeLogLevel> TargetSearchLogLevel = Create(LoggingSection, nameof(TargetSearchLogLevel), RuntimeLogLevel.Off);
        public static readonly ProjectSetting<RuntimeLogLevel> TargetSearchPerformanceLogLevel = Create(LoggingSection, nameof(TargetSearchPerformanceLogLevel), RuntimeLogLevel.Off);
        public static readonly ProjectSetting<RuntimeLogLevel> UITaskLogLevel = Create(LoggingSection, nameof(UITaskLogLevel), RuntimeLogLevel.Off);
        public static readonly ProjectSetting<bool> CaptureScreenshots = Create(GenericSection, nameof(CaptureScreenshots), true);

        public static readonly ProjectSetting<NClickMode> ClickBeforeMode = Create(DesignSection, nameof(ClickBeforeMode), default(NClickMode));
        public static readonly ProjectSetting<NEmptyFieldMode> EmptyFieldMode = Create(DesignSection, nameof(EmptyFieldMode), default(NEmptyFieldMode));
        public static readonly ProjectSetting<double> DelayBetweenKeys = Create(DesignSection, nameof(DelayBetweenKeys), 0.02);
        public static readonly ProjectSetting<bool> VerifyTypedText = Create(DesignSection, nameof(VerifyTypedText), false);
        public static readonly ProjectSetting<bool> VerifyActivities = Create(DesignSection, nameof(VerifyActivities), false);
        public static readonly ProjectSetting<bool> EnableAutoAddToOR = Create(ObjectRepositorySection, nameof(EnableAutoAddToOR), false);

        public static readonly ProjectSetting<NBrowserType> RuntimeBrowser = Create(BrowserSection, nameof(RuntimeBrowser), NBrowserType.Default);
        public static readonly ProjectSetting<bool> WebDriverAutoDownload = Create(BrowserSection, nameof(WebDriverAutoDownload), true);
        public static readonly ProjectSetting<int> OpenBrowserTimeoutSeconds = Create(BrowserSection, nameof(OpenBrowserTimeoutSeconds), 30);
        public static readonly ProjectSetting<BrowserUserDataFolderMode> UserDataFolderMode = Create(BrowserSection, nameof(UserDataFolderMode), default(BrowserUserDataFolderMode));
        public static readonly ProjectSetting<string> UserDataFolderPath = Create(BrowserSection, nameof(UserDataFolderPath), string.Empty);

        public static readonly ProjectSetting<NAppOpenMode> OpenMode = Create(ApplicationCardSection, nameof(OpenMode), default(NAppOpenMode));
        public static readonly ProjectSetting<NWindowResize> ResizeWindow = Create(ApplicationCardSection, nameof(ResizeWindow), NWindowResize.None);
        /// <summary>
        /// The OCR engine of new application cards; the default is the embedded engine's display name.
        /// </summary>
        public static readonly ProjectSetting<string> DefaultAppCardOCREngine = Create(ApplicationCardSection, nameof(DefaultAppCardOCREngine), Properties.UiPath_UIAutomationNext.EmbeddedOCRDisplayName);

        /// <summary>
        /// The key of a setting of the package given by its section and name.
        /// </summary>
        public static string Get(string section, string name) => CoreProperty.GetKey(section, name);

        /// <summary>
        /// The key and default value of the package's setting with the name, in any section; null
        /// when the package has none.
        /// </summary>
        public static (string Key, object DefaultValue)? FindByName(string name)
        {
            foreach (var field in typeof(Property).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                var setting = field.GetValue(null);
                var type = setting?.GetType();
                if (type is { IsGenericType: true } && type.GetGenericTypeDefinition() == typeof(ProjectSetting<>)
                    && (string)type.GetProperty(nameof(ProjectSetting<object>.Name)).GetValue(setting) == name)
                {
                    return ((string)type.GetProperty(nameof(ProjectSetting<object>.Key)).GetValue(setting),
                        type.GetProperty(nameof(ProjectSetting<object>.DefaultValue)).GetValue(setting));
                }
            }

            return null;
        }

        private static ProjectSetting<T> Create<T>(string section, string name, T defaultValue) =>
            new ProjectSetting<T>(Get(section, name), section, name, defaultValue);
    }
}
