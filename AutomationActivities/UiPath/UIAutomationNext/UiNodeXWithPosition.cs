/*
 * Pairs a node with its absolute and client rectangles. The node is fixed at construction, both
 * regions are set afterwards, and ToString renders both as text.
 */
using System.Drawing;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext
{
    internal class UiNodeXWithPosition : IUiNodeXWithPosition
    {
        public UiNodeXWithPosition(IUiNodeX uiNodeX)
        {
            UiNodeX = uiNodeX;
        }

        public IUiNodeX UiNodeX { get; }

        public Rectangle AbsoluteRegion { get; set; }

        public Rectangle ClientRegion { get; set; }

        public override string ToString()
        {
            return string.Format("Absolute: {0}; Client: {1}", AbsoluteRegion, ClientRegion);
        }
    }
}
