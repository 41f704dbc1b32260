namespace UiPath.UIAutomationNext.Activities.Design.Properties
{
    /// <summary>
    /// The strings of the designers, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("UiPath.UIAutomationNext.Activities.Design.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string BrowserTypeChromeDescription => ResourceManager.GetString("BrowserTypeChromeDescription", Culture);
        internal static string BrowserTypeDefaultBrowserOSDescription => ResourceManager.GetString("BrowserTypeDefaultBrowserOSDescription", Culture);
        internal static string BrowserTypeEdgeDescription => ResourceManager.GetString("BrowserTypeEdgeDescription", Culture);
        internal static string BrowserTypeFirefoxDescription => ResourceManager.GetString("BrowserTypeFirefoxDescription", Culture);
        internal static string BrowserTypeNoneDescription => ResourceManager.GetString("BrowserTypeNoneDescription", Culture);
        internal static string CategoryInput => ResourceManager.GetString("CategoryInput", Culture);
        internal static string CategoryInputOutput => ResourceManager.GetString("CategoryInputOutput", Culture);
        internal static string CategoryOptions => ResourceManager.GetString("CategoryOptions", Culture);
        internal static string CategoryOutput => ResourceManager.GetString("CategoryOutput", Culture);
        internal static string CategoryTimings => ResourceManager.GetString("CategoryTimings", Culture);
        internal static string Chrome => ResourceManager.GetString("Chrome", Culture);
        internal static string DefaultOSBrowser => ResourceManager.GetString("DefaultOSBrowser", Culture);
        internal static string Edge => ResourceManager.GetString("Edge", Culture);
        internal static string ExtractDataSelectionIdle => ResourceManager.GetString("ExtractDataSelectionIdle", Culture);
        internal static string ExtractDataSelectionSelectFirst => ResourceManager.GetString("ExtractDataSelectionSelectFirst", Culture);
        internal static string ExtractDataSelectionSelectNextLink => ResourceManager.GetString("ExtractDataSelectionSelectNextLink", Culture);
        internal static string ExtractDataSelectionSelectSecond => ResourceManager.GetString("ExtractDataSelectionSelectSecond", Culture);
        internal static string Firefox => ResourceManager.GetString("Firefox", Culture);
        internal static string NBrowserTypeNone => ResourceManager.GetString("NBrowserTypeNone", Culture);
        internal static string PlaceholderDataSource => ResourceManager.GetString("PlaceholderDataSource", Culture);
        internal static string PropertyAgentType => ResourceManager.GetString("PropertyAgentType", Culture);
        internal static string PropertyAgentTypeDescription => ResourceManager.GetString("PropertyAgentTypeDescription", Culture);
        internal static string PropertyContinueOnError => ResourceManager.GetString("PropertyContinueOnError", Culture);
        internal static string PropertyContinueOnErrorDescription => ResourceManager.GetString("PropertyContinueOnErrorDescription", Culture);
        internal static string PropertyCustomConfiguration => ResourceManager.GetString("PropertyCustomConfiguration", Culture);
        internal static string PropertyCustomConfigurationDescription => ResourceManager.GetString("PropertyCustomConfigurationDescription", Culture);
        internal static string PropertyDataSource => ResourceManager.GetString("PropertyDataSource", Culture);
        internal static string PropertyEnableValidation => ResourceManager.GetString("PropertyEnableValidation", Culture);
        internal static string PropertyEnableValidationDescription => ResourceManager.GetString("PropertyEnableValidationDescription", Culture);
        internal static string PropertyFillFormDataSourceDescription => ResourceManager.GetString("PropertyFillFormDataSourceDescription", Culture);
        internal static string PropertyInUIElement => ResourceManager.GetString("PropertyInUIElement", Culture);
        internal static string PropertyInUIElementDescription => ResourceManager.GetString("PropertyInUIElementDescription", Culture);
        internal static string PropertyOutUIElement => ResourceManager.GetString("PropertyOutUIElement", Culture);
        internal static string PropertyOutUIElementDescription => ResourceManager.GetString("PropertyOutUIElementDescription", Culture);
        internal static string PropertyPopupAppearTimeout => ResourceManager.GetString("PropertyPopupAppearTimeout", Culture);
        internal static string PropertyPopupAppearTimeoutDescription => ResourceManager.GetString("PropertyPopupAppearTimeoutDescription", Culture);
        internal static string PropertyPopupDetectedException => ResourceManager.GetString("PropertyPopupDetectedException", Culture);
        internal static string PropertyPopupDetectedExceptionDescription => ResourceManager.GetString("PropertyPopupDetectedExceptionDescription", Culture);
        internal static string PropertyPopupEnableAI => ResourceManager.GetString("PropertyPopupEnableAI", Culture);
        internal static string PropertyPopupEnableAIDescription => ResourceManager.GetString("PropertyPopupEnableAIDescription", Culture);
        internal static string PropertyPopupHandled => ResourceManager.GetString("PropertyPopupHandled", Culture);
        internal static string PropertyPopupHandledDescription => ResourceManager.GetString("PropertyPopupHandledDescription", Culture);
        internal static string PropertyPopupPreferredButtons => ResourceManager.GetString("PropertyPopupPreferredButtons", Culture);
        internal static string PropertyPopupPreferredButtonsDescription => ResourceManager.GetString("PropertyPopupPreferredButtonsDescription", Culture);
        internal static string PropertyPopupPreferredButtonsPlaceholder => ResourceManager.GetString("PropertyPopupPreferredButtonsPlaceholder", Culture);
        internal static string PropertyTask => ResourceManager.GetString("PropertyTask", Culture);
        internal static string PropertyTaskDescription => ResourceManager.GetString("PropertyTaskDescription", Culture);
        internal static string PropertyTaskResult => ResourceManager.GetString("PropertyTaskResult", Culture);
        internal static string PropertyTaskResultDescription => ResourceManager.GetString("PropertyTaskResultDescription", Culture);
        internal static string PropertyTimeout => ResourceManager.GetString("PropertyTimeout", Culture);
        internal static string PropertyTimeoutDescription => ResourceManager.GetString("PropertyTimeoutDescription", Culture);
        internal static string PropertyValue => ResourceManager.GetString("PropertyValue", Culture);
        internal static string PropertyValueDescription => ResourceManager.GetString("PropertyValueDescription", Culture);
    }
}
