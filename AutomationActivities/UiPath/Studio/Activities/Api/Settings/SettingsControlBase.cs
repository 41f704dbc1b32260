/*
 * Abstract base for settings controls, adding design-time and package-reload flags to the
 * inherited Key.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    public abstract class SettingsControlBase : SettingsElement
    {
        [FeatureRequirement(Constants.SettingsV3)]
        public bool IsDesignTime { get; set; }

        [FeatureRequirement(Constants.SettingsV3)]
        public bool RequiresPackageReload { get; set; }
    }
}
