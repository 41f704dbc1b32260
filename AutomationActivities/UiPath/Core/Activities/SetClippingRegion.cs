using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Limits where the next activities look for elements.
    /// </summary>
    public class SetClippingRegion : Activity
    {
        public InArgument<int> Direction { get; set; }
        public InArgument<UiElement> Element { get; set; }
        public InArgument<Rectangle> Region { get; set; }
        public InArgument<Rectangle> Size { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
