using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on a click on a UI element.
    /// </summary>
    public class ClickTriggerV2 : SelectorTriggerActivityV2
    {
        public InArgument<Rectangle> ClippingRegion { get; set; }
        public InArgument<bool> IncludeChildren { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public MouseButton MouseButton { get; set; }
    }
}
