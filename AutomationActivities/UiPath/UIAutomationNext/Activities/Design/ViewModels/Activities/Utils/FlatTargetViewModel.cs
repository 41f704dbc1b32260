/*
 * Shared helper that decides whether the full and fuzzy selector fields are shown.
 */
using System.Activities.DesignViewModels;
using UiPath.UIAutomationNext.Activities.Design.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils
{
    internal abstract class FlatTargetViewModel
    {
        protected static void UpdateSelectorVisibility(bool isTargetVisible, DesignProperty fullSelector, DesignProperty fuzzySelector, WebTargetSearchSteps searchSteps)
        {
            // Each selector shows only when the target is visible and its own flag is set in the
            // search steps.
            fullSelector.IsVisible = isTargetVisible && searchSteps.HasFlag(WebTargetSearchSteps.Selector);
            fuzzySelector.IsVisible = isTargetVisible && searchSteps.HasFlag(WebTargetSearchSteps.FuzzySelector);
        }
    }
}
