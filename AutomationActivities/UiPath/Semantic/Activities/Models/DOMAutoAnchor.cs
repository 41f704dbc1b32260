/*
 * Pairs an anchor element found on the page with its anchor type and the text shown for it.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Models
{
    internal class DOMAutoAnchor
    {
        private string _text;

        /// <summary>
        /// Explicit text wins unless it is null, empty or whitespace; otherwise the anchor
        /// element's valid text is used, or null when no anchor is set. For example, setting Text
        /// to "  " still yields the anchor's text.
        /// </summary>
        public string Text
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_text)) return _text;

                return Anchor?.GetValidText();
            }
            set => _text = value;
        }

        public WebElementData Anchor { get; set; }

        public DOMAutoAnchorType AnchorType { get; set; }

        public override string ToString() => $"Type={AnchorType}, Text={Text}, Anchor={Anchor}";
    }
}
