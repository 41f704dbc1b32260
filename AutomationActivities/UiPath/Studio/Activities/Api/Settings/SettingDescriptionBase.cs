/*
 * Forms the base of setting descriptions: the abstract class adds description, label and
 * read-only, design-time and package-reload flags to the inherited Key, and the generic subclass
 * adds a function turning a T value into display text.
 */
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingDescriptionBase<T> : SettingDescriptionBase
    {
        public Func<T, string> GetDisplayValue { get; set; }
    }

    public abstract class SettingDescriptionBase : SettingsElement
    {
        public string Description { get; set; }

        public bool IsReadOnly { get; set; }

        [FeatureRequirement(Constants.SettingsV3)]
        public bool IsDesignTime { get; set; }

        public string Label { get; set; }

        [FeatureRequirement(Constants.SettingsV3)]
        public bool RequiresPackageReload { get; set; }
    }
}
