/*
 * JSON shape of a radio group: the group's label and, for each option, its label and whether it is
 * selected.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Services.Js
{
    class RadioGroupResult
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("items")]
        public RadioGroupResultItem[] Items { get; set; }
    }

    class RadioGroupResultItem
    {
        [JsonProperty("label")]
        public string Label { get; set; }
        [JsonProperty("isSelected")]
        public bool IsSelected { get; set; }
    }
}
