using System.Drawing;
using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// A descriptor that may be drawn over another region than the one it is picked by, as a group
    /// is drawn around all its members.
    /// </summary>
    internal interface IDescriptorElementWithRenderedArea : IDescriptorElement
    {
        bool IsRenderedRegionEnabled { get; }

        RectangleF RenderedRegion { get; }
    }
}
