/*
 * Wraps a UiNode and exposes it through two interfaces. IUiNodeX gets the node's auto-activate
 * flag, and IDriverUiNode gets the raw node, both by explicit interface implementation.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal class UiNodeX : IUiNodeX, IDriverUiNode
    {
        private readonly UiNode _uiNode;

        internal UiNodeX(UiNode uiNode)
        {
            _uiNode = uiNode;
        }

        internal UiNodeX(IUiNodeX nodeX)
        {
            // Copies the inner node from another UiNodeX. Any other IUiNodeX implementation, or
            // null, leaves _uiNode null.
            _uiNode = (nodeX as UiNodeX)?._uiNode;
        }

        bool IUiNodeX.AutoActivate
        {
            get { return _uiNode.autoActivate; }
            set { _uiNode.autoActivate = value; }
        }

        UiNode IDriverUiNode.UiNode
        {
            get { return _uiNode; }
        }
    }
}
