using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Clicks a text found in a UI element.
    /// </summary>
    public class ClickText : TargetAsyncActivity
    {
        /// <summary>
        /// Text, Occurrence and FormattedText are evaluated at run time, while the click style is
        /// fixed in the workflow.
        /// </summary>
        public InArgument<string> Text { get; set; }
        public InArgument<int> Occurrence { get; set; }
        public InArgument<bool> FormattedText { get; set; }
        public ClickType ClickType { get; set; }
        public MouseButton MouseButton { get; set; }
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
