using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Sends a keyboard shortcut to a UI element.
    /// </summary>
    public class SendHotkey : TargetAsyncActivity
    {
        public InArgument<string> Key { get; set; }
        /// <summary>
        /// A plain property fixed at design time, unlike the InArgument inputs, which are evaluated
        /// at run time.
        /// </summary>
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<bool> SpecialKey { get; set; }
        public InArgument<bool> Activate { get; set; }
        public InArgument<bool> ClickBeforeTyping { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayBetweenKeys { get; set; }
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> EmptyField { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
    }
}
