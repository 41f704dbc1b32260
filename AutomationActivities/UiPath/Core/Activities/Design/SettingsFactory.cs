using UiPath.Studio.Activities.Api.Settings;

namespace UiPath.Core.Activities.Design
{
    /// <summary>
    /// Builds the tabs, sections and settings that the package adds to the design host's settings.
    /// </summary>
    internal class SettingsFactory
    {
        /// <summary>
        /// Each factory method only copies its arguments into a new description object. Nothing is
        /// validated, so a null key or label is passed through as it is.
        /// </summary>
        public SettingsCategory CreateCategory(string key, string header, string description)
        {
            return new SettingsCategory { Key = key, Header = header, Description = description };
        }

        /// <summary>
        /// A section is a run-time section unless isDesignTime is passed as true.
        /// </summary>
        public SettingsSection CreateCategorySection(string key, string displayName, string description, bool isDesignTime = false)
        {
            return new SettingsSection { Key = key, Title = displayName, Description = description, IsDesignTime = isDesignTime };
        }

        public SingleValueEditorDescription<T> CreateValueEditorDescription<T>(string key, T defaultValue, string displayName, string description = null)
        {
            return new SingleValueEditorDescription<T> { Key = key, DefaultValue = defaultValue, Label = displayName, Description = description };
        }

        /// <summary>
        /// The default value is passed separately from the list of values and is not checked
        /// against it.
        /// </summary>
        public SingleValueSelectorDescription CreateValueSelectorDescription(string key, string[] values, string defaultValue, string displayName)
        {
            return new SingleValueSelectorDescription { Key = key, Values = values, DefaultValue = defaultValue, Label = displayName };
        }
    }
}
