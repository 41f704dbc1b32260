using System.Drawing;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    internal class HighlightOptions : IHighlightOptions
    {
        #region IHighlightOptions: Implementation

        /// <summary>
        /// Nullable, so "no region given" stays distinct from an empty rectangle.
        /// </summary>
        public RectangleF? AbsoluteRegion { get; set; }

        /// <summary>
        /// Defaults are an Html element, an Active pin and a zoom of 1.0. The remaining members
        /// take their zero values.
        /// </summary>
        public ElementType ElementType { get; set; } = ElementType.Html;

        public PinType PinType { get; set; } = PinType.Active;

        public ElementState ElementState { get; set; }

        public int GroupId { get; set; }

        public ElementRendering Rendering { get; set; }

        public ElementResizeMode ResizeMode { get; set; }

        // As part of expiry snapshot feature, we need the information about 
        // which element highlights are added to snapshot.
        // This is Used in detecting whether any highlight controls params
        // have been changed when compared to initial element passed to Studio. 
        public bool IsIncludedInSnapshot { get; set; }

        public float AppZoomFactor { get; set; } = 1.0f;

        #endregion IHighlightOptions: Implementation
    }
}
