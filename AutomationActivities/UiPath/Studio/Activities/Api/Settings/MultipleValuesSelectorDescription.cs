/*
 * Describes a string setting offering a Values array plus a DefaultValues array.
 */
namespace UiPath.Studio.Activities.Api.Settings
{
    public class MultipleValuesSelectorDescription : SettingDescriptionBase<string>
    {
        public string[] Values { get; set; }

        public string[] DefaultValues { get; set; }
    }
}
