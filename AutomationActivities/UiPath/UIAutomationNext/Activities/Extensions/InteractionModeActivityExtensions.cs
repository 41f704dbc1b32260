using System.Activities;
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

        /// <summary>
        /// The input method of an activity's interaction mode inside a card with the given mode:
        /// the automatic mode takes the card's, the others name their own.
        /// </summary>
        public static InputMethod ToInputMethod(this NChildInteractionMode mode, NInteractionMode appCardInteractionMode) =>
            mode switch
            {
                NChildInteractionMode.HardwareEvents => InputMethod.HardwareEvents,
                NChildInteractionMode.Simulate => InputMethod.Simulate,
                NChildInteractionMode.SimulateOrWindowMessages => appCardInteractionMode is NInteractionMode.Background or NInteractionMode.BackgroundResilient or NInteractionMode.WindowMessages
                    ? InputMethod.WindowMessages
                    : InputMethod.Simulate,
                NChildInteractionMode.BestSuitable => InputMethod.AutoFallback,
                NChildInteractionMode.Double => InputMethod.Driver,
                NChildInteractionMode.UIA => InputMethod.UIAutomation,
                NChildInteractionMode.OutOfProcess => InputMethod.Synthetic,
                NChildInteractionMode.NInternal => InputMethod.Direct,
                _ => appCardInteractionMode.ToInputMethod()
            };

        /// <summary>
        /// The input method of an application card's interaction mode.
        /// </summary>
        public static InputMethod ToInputMethod(this NInteractionMode mode) =>
            mode switch
            {
                NInteractionMode.HardwareEvents => InputMethod.HardwareEvents,
                NInteractionMode.Simulate or NInteractionMode.Simulated => InputMethod.Simulate,
                NInteractionMode.Background => InputMethod.BackgroundEvents,
                NInteractionMode.BackgroundResilient => InputMethod.BackgroundWin,
                NInteractionMode.Instantaneous => InputMethod.ChromiumApi,
                NInteractionMode.Debugger => InputMethod.Debugger,
                NInteractionMode.WindowMessages => InputMethod.WindowMessages,
                _ => InputMethod.Default
            };

        /// <summary>
        /// The interaction mode of an input method, the reverse of the above; null for the methods
        /// that no mode stands for.
        /// </summary>
        public static NInteractionMode? ToInteractionMode(this InputMethod method) =>
            method switch
            {
                InputMethod.HardwareEvents => NInteractionMode.HardwareEvents,
                InputMethod.Simulate => NInteractionMode.Simulate,
                InputMethod.BackgroundEvents => NInteractionMode.Background,
                InputMethod.BackgroundWin => NInteractionMode.BackgroundResilient,
                InputMethod.ChromiumApi => NInteractionMode.Instantaneous,
                InputMethod.Debugger => NInteractionMode.Debugger,
                InputMethod.WindowMessages => NInteractionMode.WindowMessages,
                _ => null
            };

        /// <summary>
        /// The activity simulates its input inside the given card.
        /// </summary>
        public static bool UsesSimulate(this ITargetWithInputMode activity, Activity scope) =>
            activity.GetInputMethod(scope) == InputMethod.Simulate;

        /// <summary>
        /// The activity sends its input as window messages inside the given card.
        /// </summary>
        public static bool UsesWindowsMessages(this ITargetWithInputMode activity, Activity scope) =>
            activity.GetInputMethod(scope) == InputMethod.WindowMessages;

        private static InputMethod GetInputMethod(this ITargetWithInputMode activity, Activity scope) =>
            activity.InteractionMode.ToInputMethod((scope as NApplicationCard)?.InteractionMode ?? NInteractionMode.Background);
    }
}
