using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Types a secure string into a UI element.
    /// </summary>
    public class TypeSecureText : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        /// <summary>
        /// A SecureString, so the text is not kept in this argument as a plain string; the other
        /// settings match TypeInto one for one.
        /// </summary>
        public InArgument<System.Security.SecureString> SecureText { get; set; }
        public InArgument<bool> Activate { get; set; }
        public InArgument<bool> AlterIfDisabled { get; set; }
        public InArgument<bool> ClickBeforeTyping { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayBetweenKeys { get; set; }
        public InArgument<int> DelayMS { get; set; }
        public InArgument<bool> EmptyField { get; set; }
        public InArgument<bool> SendWindowMessages { get; set; }
        public InArgument<bool> SimulateType { get; set; }
    }
}
