using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions
{
    /// <summary>
    /// Any state not listed gets the target-found header, so a new failure state needs its own case
    /// or it reads as found.
    /// </summary>
    internal static class SelectionHelperStateExtensions
    {
        /// <summary>
        /// The title that the selection helper shows for its state.
        /// </summary>
        public static string GetStateHeader(this SelectionHelperState state) =>
            state switch
            {
                SelectionHelperState.NoTarget => Resources.SelectionHelperStateNoTarget,
                SelectionHelperState.TargetNotFound => Resources.TargetNotFound,
                SelectionHelperState.TargetNotFoundDuplicates => Resources.WingmanTargetValidationDuplicatesFound,
                _ => Resources.SelectionHelperStateTargetFound,
            };
    }
}
