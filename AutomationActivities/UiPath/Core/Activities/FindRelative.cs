using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds a UI element relative to another one.
    /// </summary>
    public class FindRelative : TargetAsyncActivity
    {
        public OutArgument<UiElement> RelativeElement { get; set; }
        public CursorPosition CursorPosition { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
