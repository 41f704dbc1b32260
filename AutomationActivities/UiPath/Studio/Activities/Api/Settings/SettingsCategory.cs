/*
 * Describes a settings category, a container with header and description text plus a hidden flag.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingsCategory : SettingsEditorControlContainer
    {
        public string Description { get; set; }

        public string Header { get; set; }

        [FeatureRequirement(Constants.SettingsV2)]
        public bool IsHidden { get; set; }
    }
}
