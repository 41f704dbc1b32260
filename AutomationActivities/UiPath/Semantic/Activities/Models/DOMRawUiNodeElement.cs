/*
 * A raw UI node taken from the DOM. It links to its web element and context data, which JSON
 * serialization skips, and holds numeric and DOM ids for itself and its parent.
 */
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Models
{
    internal class DOMRawUiNodeElement : RawUiNodeElement
    {
        [JsonIgnore]
        public WebElementData DOMElement { get; set; }

        [JsonIgnore]
        public WebContextData WebContextData { get; set; }
        /// <summary>
        /// The numeric Id/ParentId pair sits beside the string DOMId/DOMParentId pair, and both
        /// pairs are serialized.
        /// </summary>
        public int ParentId { get; set; }
        public int Id { get; set; }

        public string DOMParentId { get; set; }

        public string DOMId { get; set; }

        public bool IsTextNode { get; set; }

        public bool WasExtractedInPreviousSession { get; set; }
    }
}
