using System;
using System.Threading.Tasks;

using UiPath.Activities.Api;
using UiPath.Activities.Api.Base;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    /// <summary>
    /// This service extends the reader with write and registration methods. The Set and observer
    /// members need SettingsV4 and SettingsV5.
    /// </summary>
    public interface IActivitiesSettingsService : IActivitiesSettingsReader
    {
        /// <summary>
        /// Adds a new category to an existing category.
        /// </summary>
        /// <param name="category">The category.</param>
        void AddCategory(SettingsCategory category);

        /// <summary>
        /// Adds a new category with a section.
        /// If the category already exists just the section will added to the category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="section">The section.</param>
        void AddSection(SettingsCategory category, SettingsSection section);

        /// <summary>
        /// Adds a new setting to an existing section.
        /// </summary>
        /// <param name="parent">The parent setting container.</param>
        /// <param name="setting">The parent setting container where the setting will be added.</param>
        void AddSetting(SettingsEditorControlContainer parent, SettingDescriptionBase setting);

        /// <summary>
        /// Adds a new setting to an existing section.
        /// </summary>
        /// <param name="parent">The parent setting container.</param>
        /// <param name="setting">The parent setting container where the setting will be added.</param>
        void AddSetting(SettingsEditorControlContainer parent, SettingsEditorControl setting);

        /// <summary>
        /// Sets the value for a specific setting.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <param name="value">The setting value.</param>
        [FeatureRequirement(FeaturesSupport.SettingsV4)]
        bool TrySetValue(string key, string value);

        /// <summary>
        /// Sets the value for a specific setting asynchronously.
        /// </summary>
        /// <param name="key">The setting key.</param>
        /// <param name="value">The setting value.</param>
        [FeatureRequirement(FeaturesSupport.SettingsV4)]
        Task<bool> TrySetValueAsync(string key, string value);

        /// <summary>
        /// Registers an observer for changes to the value of a setting.
        /// </summary>
        /// <param name="observer">The observer to be invoked.</param>
        /// <returns>The observer registration.</returns>
        [FeatureRequirement(FeaturesSupport.SettingsV5)]
        IDisposable RegisterValueChangedObserver(SettingsObserver observer);
    }
}
