using System.Activities;

namespace UiPath.Core.Activities
{
    /// <summary>
    /// Fires the trigger scope on any keyboard or mouse input.
    /// </summary>
    public class SystemTriggerV2 : Activity
    {
        public InArgument<Input> TriggerInput { get; set; }
    }
}
