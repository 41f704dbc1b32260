/*
 * Describes a titled settings section container whose IsExpanded flag defaults to true.
 */
namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingsSection : SettingsEditorControlContainer
    {
        public string Description { get; set; }

        public bool IsExpanded { get; set; } = true;

        public string Title { get; set; }
    }
}
