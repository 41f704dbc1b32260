using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Services;

namespace UiPath.Shared.Recorder.Design
{
    /// <summary>
    /// An element shown on the selection screens beside the selection itself, in the default color
    /// unless another is set.
    /// </summary>
    internal class CustomElementInfo : ICustomElementInfo
    {
        public CustomElementInfo(IDescriptorElement element)
        {
            Element = element;
        }

        /// <summary>
        /// Application and Type start null and are set after construction.
        /// </summary>
        public IDescriptorElement Application { get; set; }

        public IDescriptorElement Element { get; }

        public ElementType? Type { get; set; }

        public Color Color { get; set; } = SelectionElementColors.Default;

        /// <summary>
        /// The default fill color's alpha scaled to the range 0 to 1. Example: an alpha of 51 gives
        /// 0.2.
        /// </summary>
        public double FillOpacity { get; set; } = SelectionElementColors.GetFillColor(SelectionElementColors.Default).A / 255.0;

        public bool IsHidden { get; set; }

        public bool IsEnabled { get; set; } = true;

        public string Text { get; set; }

        /// <summary>
        /// Starts empty rather than null, so it can be enumerated without a check.
        /// </summary>
        public IEnumerable<IDescriptorElement> RelatedElements { get; set; } = Enumerable.Empty<IDescriptorElement>();
    }
}
