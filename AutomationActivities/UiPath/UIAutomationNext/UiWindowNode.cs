/*
 * A sealed UiNodeX for window nodes; it adds nothing beyond the base constructor that takes a
 * UiNode.
 */
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    internal sealed class UiWindowNode : UiNodeX
    {
        internal UiWindowNode(UiNode node)
            : base(node)
        {
        }
    }

}
