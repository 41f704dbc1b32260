using System.Drawing;

namespace UiPath.Shared.Recorder
{
    /// <summary>
    /// An element picked during a selection, known by its screen region.
    /// </summary>
    internal interface IDescriptorElement
    {
        RectangleF Region { get; }

        /// <summary>
        /// True when toCheck lies inside the element's region.
        /// </summary>
        bool Contains(RectangleF toCheck);
    }
}
