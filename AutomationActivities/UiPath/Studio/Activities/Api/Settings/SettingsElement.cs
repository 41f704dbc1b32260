/*
 * Root of the settings hierarchy; every element here inherits this string Key.
 */
namespace UiPath.Studio.Activities.Api.Settings
{
    public class SettingsElement
    {
        public string Key { get; set; }
    }
}
