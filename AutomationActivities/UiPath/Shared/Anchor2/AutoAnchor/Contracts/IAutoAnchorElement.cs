using System.Drawing;

namespace UiPath.Shared.Anchor2.AutoAnchor.Contracts
{
    /// <summary>
    /// An element that the automatic anchoring can weigh as an anchor: where it is and its kind.
    /// </summary>
    internal interface IAutoAnchorElement
    {
        Rectangle Region { get; }

        AutoAnchorElementType ElementType { get; }
    }
}
