/*
 * Changes an activity's input method at runtime when the browser or the way the target was found
 * does not suit it, and logs the change. UpdateInputModeIfRequired first applies the browser check
 * and then the search-result check. Each check sets activityData.InputMethod directly and reports
 * whether it changed it. The method then compares the final value with the value saved at the
 * start.
 */
using System;
using UiPath.Shared.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Extensions
{
    internal static class InputMethodActivityDataExtensions
    {
        public static bool UpdateInputModeIfRequired(this IInputMethodActivityData activityData, ISearchResult searchResult, IRuntimeContext runtimeContext)
        {
            // Saved before either check runs, so the result and the log reflect the combined
            // change, and both reason texts name the starting method.
            var inputMethod = activityData.InputMethod;
            string updateReason = null;

            // Any missing link in the chain gives None, which turns the browser check into a
            // no-op.
            var browserType = runtimeContext?.ApplicationRuntimeData?.TargetApplication?.BrowserType ?? NBrowserType.None;
            if (UpdateInputModeBasedOnBrowserType(activityData, browserType))
            {
                updateReason = string.Format(UiPath_UIAutomationNext.InputMethodAutoUpdatedReasonBrowserIncompatibility, browserType.GetDisplayName(), inputMethod.GetDisplayName());
            }

            // If both checks change the method, this reason replaces the browser reason, so only
            // the last one is logged.
            if (searchResult != null && activityData.SwitchToHardwareEventsIfRequired(searchResult))
            {
                updateReason = string.Format(UiPath_UIAutomationNext.InputMethodAutoUpdatedReasonNonSelectorTarget, searchResult.Target.SearchStep.GetDisplayName());
            }

            // Example: ChromiumApi on a non-Chromium browser becomes HardwareEvents, so this
            // returns true and logs "ChromiumApi → HardwareEvents" plus the browser reason.
            var inputModeNeedsUpdate = inputMethod != activityData.InputMethod;
            if (inputModeNeedsUpdate)
            {
                runtimeContext?.Logger?.Log(string.Format(UiPath_UIAutomationNext.InputMethodAutoUpdated, 
                    inputMethod.GetDisplayName(), activityData.InputMethod.GetDisplayName()) + Environment.NewLine + updateReason, 
                    System.Diagnostics.TraceEventType.Verbose);
            }

            return inputModeNeedsUpdate;
        }

        public static bool SwitchToHardwareEventsIfRequired(this IInputMethodActivityData activityData, ISearchResult searchResult)
        {
            // Switches only methods other than HardwareEvents and ChromiumApi, and only when the
            // target was found by a non-selector step other than Native.
            if (activityData.InputMethod != InputMethod.HardwareEvents
                && activityData.InputMethod != InputMethod.ChromiumApi
                && searchResult.IsIdentifiedWithNonSelector() && searchResult?.Target?.SearchStep != TargetSearchSteps.Native)
            {
                activityData.InputMethod = InputMethod.HardwareEvents;
                return true;
            }

            return false;
        }

        public static bool UpdateInputModeBasedOnBrowserType(this IInputMethodActivityData activityData, NBrowserType browserType)
        {
            // None means no browser is known, so the method is left as it is.
            if(browserType == NBrowserType.None)
            {
                return false;
            }

            var inputMethod = activityData.InputMethod;
            // Only ChromiumApi is affected; every other method is kept in any browser.
            if (activityData.InputMethod == InputMethod.ChromiumApi && !browserType.IsChromium())
            {
                activityData.InputMethod = InputMethod.HardwareEvents;
            }
            return inputMethod != activityData.InputMethod;
        }

    }
}
