using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on a click on an image.
    /// </summary>
    public class ClickImageTrigger : SelectorTriggerActivity, IImageActivity
    {
        public ImageTarget Image { get; set; }
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public MouseButton MouseButton { get; set; }
    }
}
