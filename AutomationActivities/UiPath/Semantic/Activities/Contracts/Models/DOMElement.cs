/*
 * Describes one element found on a page: its text, value, type, screen area, attributes and
 * anchor, linked to other elements through Id and ParentId. The live node is left out of JSON, and
 * DriverId carries it in serialized form instead.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Contracts.Models
{
    public class DOMElement
    {
        [JsonIgnore]
        public IUiNodeX Node { get; set; }

        public string Text { get; set; }

        public string Value { get; set; }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string DOMId { get; set; }

        public string DriverId => Node.AsDriver()?.SerializeNode();

        public UIElementType ElementType { get; set; }

        public ElementTypeSource ElementTypeSource { get; set; }

        public Rectangle Area { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        public DOMElement Anchor { get; set; }

        public string TextAnchor { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string ButtonType { get; set; }

        [JsonIgnore]
        public string AnchorAsText => Anchor?.Text ?? TextAnchor;

        public bool IsTextNode { get; set; }

        public override string ToString()
        {
            return $"ElementType={ElementType}, Anchor=[{AnchorAsText}], Text=[{Text}], Value=[{Value}]";
        }
    }
}
