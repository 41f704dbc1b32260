using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class InteractionModeActivityExtensions
    {
        /// <summary>
        /// The child mode is resolved against the app card's mode, which is Background when no
        /// application data is set.
        /// </summary>
        public static InputMethod ToInputMethod(this NChildInteractionMode mode, IRuntimeContext context)
        {
            var appCardInteractionMode = context.GetAppCardInteractionMode();

            return mode.ToInputMethod(appCardInteractionMode);
        }
    }
}
