using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Finds a text in a UI element.
    /// </summary>
    public class FindText : TargetAsyncActivity
    {
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public InArgument<bool> FormattedText { get; set; }
        public OutArgument<UiElement> UiElement { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
