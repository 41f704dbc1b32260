using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation
{
    /// <summary>
    /// General checks for every targeted activity: the owning card, target or input element, and
    /// foreground requirements.
    /// </summary>
    internal class TargetBaseConstraintsProvider : IActivityConstraintProvider
    {
        public IEnumerable<Constraint> GetConstraints(Activity activity)
        {
            if (!(activity is ITargetBase asTargetBase))
            {
                yield break;
            }

            // Browser-data activities can take their browser from their own properties, so they
            // are exempt from the owner-card check.
            if (!(activity is IBrowserDataActivity))
            {
                yield return ActivityConstraint.CheckOwnerApplicationCard(asTargetBase);
            }

            yield return ActivityConstraint.CheckTargetOrInUiElement(asTargetBase);
            yield return IsActivityForegroundOnly(asTargetBase);

        }

        /// <summary>
        /// Warns only when the owning card runs in Simulate mode and the activity needs the
        /// foreground; a null card never warns.
        /// </summary>
        private static Constraint IsActivityForegroundOnly(ITargetBase activity)
             => ActivityConstraints.CheckParentChain<Activity, NApplicationCard>(
                    blockingCases: (scope, card) => InputModeConstraint.FindOwnerAppCard(activity, scope, card),
                    predicate: card => card?.InteractionMode != NInteractionMode.Simulate || !IsForegroundActivity(activity),
                    hint: _ => GetForegroundActivityHint(activity),
                    isWarning: true);

        /// <summary>
        /// Any one reason is enough; the checks run from the explicit option down to the target's
        /// own capability.
        /// </summary>
        private static bool IsForegroundActivity(ITargetBase activity)
        {
            if (activity.GetActivityOptions().RequiresForeground)
            {
                return true;
            }

            // if activity is ITargetWithInputMode and has NChildInteractionMode.Simulate, it will use Focus with WM_SETTEXT, so we trigger the warning
            if ((activity as ITargetWithInputMode)?.InteractionMode == NChildInteractionMode.Simulate)
            {
                return true;
            }

            // If CanExecuteInBackground returns that it can't execute in background
            if (activity.Target?.CanExecuteInBackground() == false)
            {
                return true;
            }

            // If the activity is available and it has VerifyExecutionOptions (the property is available only for old activities)
            // and VerifyExecutionOptions.CheckTarget.CanExecuteInBackground return that it can't execute in background
            if (activity is IVerifyExecutionActivity verifyExecutionActivity
                && verifyExecutionActivity.VerifyOptions?.Target?.CanExecuteInBackground() == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks between a definite and a possible foreground message, with the definite message as
        /// the fallback.
        /// </summary>
        private static string GetForegroundActivityHint(ITargetBase activity)
        {
            // If the click has RequiresForeground
            if (activity.GetActivityOptions().RequiresForeground)
            {
                return UiPath_UIAutomationNext.ExecutedInForeground;
            }

            // If the activity has SearchedElement set
            if ((activity as NMouseScroll)?.SearchedElement != null)
            {
                return UiPath_UIAutomationNext.MaybeExecutedInForeground;
            }

            // if the acitivty is ITargetWithInputMode, has NChildInteractionMode.Double or NChildInteractionMode.UIA and has AnchorBase set
            if ((activity as ITargetWithInputMode) is { } withInputMode
                && withInputMode.InteractionMode != NChildInteractionMode.Simulate
                && activity.Target?.IsEnabled(TargetSearchSteps.AnchorBase) != false)
            {
                // If the activity is not an auto verify activity (event triggered by the MouseScroll activity) or
                // has VerifyExecutionOptions (the property is available only for old activities) with a TargetAnchorable with a set AnchorBase
                if (!(activity is IVerifyExecutionActivity verifyExecutionActivity) ||
                    verifyExecutionActivity.VerifyOptions?.Target?.IsEnabled(TargetSearchSteps.AnchorBase) != false)
                {
                    return UiPath_UIAutomationNext.MaybeExecutedInForeground;
                }
            }

            return UiPath_UIAutomationNext.ExecutedInForeground;
        }
    }
}
