using System.Drawing;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A screen point at which to find an element, and what the element is sought for.
    /// </summary>
    internal record FromScreenPointData(Point Point, SelectionElementPurpose Purpose);
}
