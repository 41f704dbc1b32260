using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on a click on an image.
    /// </summary>
    public class ClickImageTriggerV2 : SelectorTriggerActivityV2, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public MouseButton MouseButton { get; set; }
    }
}
