using System.Drawing;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design
{
    /// <summary>A region drawn on the screen while selecting, in the application it was drawn over.</summary>
    internal class RegionInfo : IRegionInfo
    {
        public RegionInfo(IDescriptorElement application, RectangleF region, ElementType elementType)
        {
            Application = application;
            Region = region;
            ElementType = elementType;
        }

        public IDescriptorElement Application { get; }

        public RectangleF Region { get; }

        public ElementType ElementType { get; }
    }
}
