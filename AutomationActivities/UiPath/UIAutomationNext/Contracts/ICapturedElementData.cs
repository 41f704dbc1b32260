using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// An element captured on screen: its node, its kind and its area.
    /// </summary>
    internal interface ICapturedElementData
    {
        IUiNodeX Node { get; }

        UIElementType ElementType { get; }

        Rectangle Area { get; }

        object RawElement { get; }
    }
}
