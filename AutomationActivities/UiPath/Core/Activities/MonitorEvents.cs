using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Runs its handler when one of its triggers fires.
    /// </summary>
    public class MonitorEvents : Activity
    {
        public ActivityAction<EventInfo> Handler { get; set; }
        public InArgument<bool> RepeatForever { get; set; }
        public InArgument<bool> ContinueOnError { get; set; }
    }
}
