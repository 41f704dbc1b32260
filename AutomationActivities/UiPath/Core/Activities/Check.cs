using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Checks or unchecks a check box.
    /// </summary>
    public class Check : TargetAsyncActivity, IAlterIfDisabledActivity
    {
        /// <summary>
        /// Action is a whole number, not an enum, so any int can be bound to it.
        /// </summary>
        public InArgument<int> Action { get; set; }
        public InArgument<bool> AlterIfDisabled { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayAfter { get; set; }
        public InArgument<int> DelayBefore { get; set; }
    }
}
