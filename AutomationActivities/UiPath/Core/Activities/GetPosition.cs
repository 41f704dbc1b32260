using System.Activities;
using System.Drawing;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives back the screen rectangle of a UI element.
    /// </summary>
    public class GetPosition : TargetAsyncActivity
    {
        public OutArgument<Rectangle> Rectangle { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
