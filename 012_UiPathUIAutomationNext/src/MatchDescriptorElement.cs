using System.Drawing;
using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Fixed region, set once at construction. Containment means the whole rectangle lies inside
    /// it.
    /// </summary>
    internal class MatchDescriptorElement : IDescriptorElement
    {
        public MatchDescriptorElement(RectangleF region)
        {
            Region = region;
        }

        public RectangleF Region { get; }

        public bool Contains(RectangleF toCheck)
        {
            return Region.Contains(toCheck);
        }
    }
}
