/*
 * Dropdown items and multi-select flag read from JSON; items default to an empty array rather than
 * null.
 */
using Newtonsoft.Json;

namespace UiPath.Semantic.Activities.Models
{
    internal class WebSelectResult
    {
        [JsonProperty("isMultiSelectable")]
        public bool isMultiSelectable { get; set; }

        [JsonProperty("items")]
        public WebDropDownItem[] items { get; set; } = Array.Empty<WebDropDownItem>();
    }
}
