/*
 * A string single-value editor description that also lists selectable Values.
 */
namespace UiPath.Studio.Activities.Api.Settings
{
    public class SingleValueSelectorDescription : SingleValueEditorDescription<string>
    {
        public string[] Values { get; set; }
    }
}
