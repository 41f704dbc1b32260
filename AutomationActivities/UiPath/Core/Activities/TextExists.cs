using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Tells whether a text is found in a UI element.
    /// </summary>
    public class TextExists : Activity<bool>, ITargetActivity
    {
        public Target Target { get; set; }
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public InArgument<bool> FormattedText { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
