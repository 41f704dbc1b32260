/*
 * Adds no members; SettingsCategory and SettingsSection both derive from it.
 */
namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingsEditorControlContainer : SettingsControlBase
    {
    }
}
