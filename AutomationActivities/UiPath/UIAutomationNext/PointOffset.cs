using System.Activities;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext
{
    /// <summary>
    /// Where on a target an action happens: an offset from one of its points.
    /// </summary>
    public class PointOffset
    {
        public InArgument<int> X { get; set; }

        public InArgument<int> Y { get; set; }

        public NPosition Position { get; set; }
    }
}
