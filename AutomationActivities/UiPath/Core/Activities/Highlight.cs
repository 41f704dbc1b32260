using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Draws a highlight around a UI element.
    /// </summary>
    public class Highlight : TargetAsyncActivity
    {
        public InArgument<int> HighlightTime { get; set; }
        public InArgument<System.Drawing.Color> Color { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
