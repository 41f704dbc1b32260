using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    /// <summary>
    /// Settings keys and values for Modern/Classic settings in the Settings Editor.
    /// If you want to use these settings, use them in a SettingsEditorControlContainer with the key ModernClassicSettings.SettingsContainerKey.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ModernClassicSettingV1)]
    public static class ModernClassicSettings
    {
        /// <summary>
        /// Represents the value used when no specific setting is selected. Use this constant to apply a default global configuration.
        /// </summary>
        public const string UseGlobalSetting = nameof(UseGlobalSetting);

        /// <summary>
        /// Indicates whether to use the modern design setting. Set this to the value of UseModern to enable modern design features.
        /// </summary>
        public const string UseModern = nameof(UseModern);

        /// <summary>
        /// Indicates whether to use the classic design setting. Set this to the value of UseClassic to revert to the traditional design.
        /// </summary>
        public const string UseClassic = nameof(UseClassic);
    }
}
