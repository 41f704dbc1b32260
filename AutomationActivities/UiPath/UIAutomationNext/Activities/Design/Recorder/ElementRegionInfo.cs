using System.Drawing;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// A selected element with the screen region it takes.
    /// </summary>
    internal sealed class ElementRegionInfo
    {
        public ElementRegionInfo(IElementInfo element, Rectangle region)
        {
            Element = element;
            Region = region;
        }

        public IElementInfo Element { get; }

        public Rectangle Region { get; }
    }
}
