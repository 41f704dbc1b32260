/*
 * Pairs an editor control description with label and description text within the settings control
 * hierarchy.
 */
using UiPath.Studio.Api.Controls.Base;

namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingsEditorControl : SettingsControlBase
    {
        public ControlDescriptionBase Control { get; set; }

        public string Description { get; set; }

        public string Label { get; set; }
    }
}
