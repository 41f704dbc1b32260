using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Gives a UI element the keyboard focus.
    /// </summary>
    public class SetFocus : TargetAsyncActivity
    {
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
    }
}
