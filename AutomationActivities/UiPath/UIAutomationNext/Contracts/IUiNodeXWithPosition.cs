using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A node with its absolute (screen) and client (application-relative) rectangles.
    /// </summary>
    internal interface IUiNodeXWithPosition
    {
        IUiNodeX UiNodeX { get; }

        Rectangle AbsoluteRegion { get; }

        Rectangle ClientRegion { get; }
    }
}
