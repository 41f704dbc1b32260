/*
 * Represents one dropdown entry with its text and selection state, written to JSON as item and
 * isSelected.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models;

internal class WebDropDownItem
{
    public WebDropDownItem(string itemText, bool isSelected)
    {
        ItemText = itemText;
        IsSelected = isSelected;
    }

    [JsonProperty("item")]
    public string ItemText { get; }

    [JsonProperty("isSelected")]
    public bool IsSelected { get; }
}
