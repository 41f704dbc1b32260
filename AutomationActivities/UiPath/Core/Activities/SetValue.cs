using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Writes a value into a UI element.
    /// </summary>
    public class SetValue : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        public InArgument<string> Text { get; set; }
        /// <summary>
        /// TypeInto and TypeSecureText, which also implement IAlterIfDisabledActivity, declare the
        /// same AlterIfDisabled argument.
        /// </summary>
        public InArgument<bool> AlterIfDisabled { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
    }
}
