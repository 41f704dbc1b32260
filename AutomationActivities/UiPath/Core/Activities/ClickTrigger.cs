using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on a click on a UI element.
    /// </summary>
    public class ClickTrigger : SelectorTriggerActivity
    {
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public InArgument<bool> IncludeChildren { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public MouseButton MouseButton { get; set; }
    }
}
