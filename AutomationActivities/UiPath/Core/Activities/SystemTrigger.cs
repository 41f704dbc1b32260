using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on any keyboard or mouse input.
    /// </summary>
    public class SystemTrigger : TriggerActivity
    {
        public InArgument<Input> TriggerInput { get; set; }
        public InArgument<int> EventMode { get; set; }
    }
}
