namespace UiPath.UIAutomationNext.PropertySettings
{
    /// <summary>
    /// The values the project sets for the activities' settings, read from the design host.
    /// </summary>
    internal static class ProjectSettings
    {
        /// <summary>
        /// The project's value of the key; the value stays as given when the project does not set
        /// it.
        /// </summary>
        public static bool TryGetValue<T>(string key, ref T value)
        {
            if (!UiPath.Shared.Contracts.PropertySettings.TryGetSettingsValue(key, out T read))
            {
                return false;
            }

            value = read;
            return true;
        }

        /// <summary>
        /// The project's value of the setting; its default when the project does not set it.
        /// </summary>
        public static bool TryGetValue<T>(ProjectSetting<T> setting, out T value)
        {
            value = setting.DefaultValue;
            return TryGetValue(setting.Key, ref value);
        }
    }
}
