using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Extensions
{
    internal static class SelectionActivityTypeExtensions
    {
        /// <summary>
        /// Whether the activity finds its element by the full selector alone, as the triggers that
        /// wait for the element's native events do.
        /// </summary>
        public static bool IsFullSelectorOnly(this SelectionActivityType activityType)
        {
            return activityType is SelectionActivityType.AddEventTrigger or SelectionActivityType.NativeMonitor;
        }
    }
}
