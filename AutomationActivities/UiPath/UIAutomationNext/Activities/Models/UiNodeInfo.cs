/*
 * Pairs a UiNodeX with a label and builds the matching UiElement lazily: it stays null until
 * EnsureUiElement first creates it from the node, and is kept after that.
 */
using UiPath.Core;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Models
{
    class UiNodeInfo
    {
        internal UiNodeInfo(UiNodeX uiNode, string text)
        {
            UiNode = uiNode;
            Label = text;
        }

        internal UiNodeX UiNode { get; }
        public UiElement UiElement { get; private set; }
        public string Label { get; }

        public void EnsureUiElement()
        {
            UiElement ??= UiElement.From(UiNode);
        }
    }
}
