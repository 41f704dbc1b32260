using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires on a mouse click anywhere.
    /// </summary>
    public class MouseTrigger : TriggerActivity
    {
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<MouseButton> MouseButton { get; set; }
        public InArgument<int> EventMode { get; set; }
    }
}
