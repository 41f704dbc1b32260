using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on a mouse click anywhere.
    /// </summary>
    public class MouseTriggerV2 : Activity
    {
        public KeyModifiers KeyModifiers { get; set; }
        public InArgument<MouseButton> MouseButton { get; set; }
    }
}
