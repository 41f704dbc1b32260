using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Brings a UI element and its window to the front.
    /// </summary>
    public class Activate : TargetAsyncActivity
    {
        public InArgument<bool> ContinueOnError { get; set; }
        public InArgument<int> DelayBefore { get; set; }
        public InArgument<int> DelayMS { get; set; }
    }
}
