/*
 * Builds workflow validation constraints that walk an activity's parent chain to find the
 * application card or external UI automation scope it belongs to, then turn what was found into a
 * validation error. CheckParent runs once per ancestor and builds up one ActivityValidationInfo.
 * When that info is converted to ActivityValidationStatus, the chosen scope's selectors are
 * checked, once, by ValidateApplicationCard or ValidateExternalScope. The ToValidationMessage
 * methods map the final flags to a message, and a constraint passes only when the message is null
 * or blank. CheckCompatibleParentBrowser does a separate parent-browser compatibility check on its
 * own status flags.
 */
using System.Activities;
using System.Activities.Validation;
using UiPath.UIAutomationCore.Contracts;
using UiPath.Shared.Activities;
using UiPath.Core.Activities;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Services;

namespace UiPath.UIAutomationNext.Activities
{
    internal static class ActivityConstraint
    {
        /// <summary>
        /// Shared by every constraint and validation call; both are created once per process, when
        /// the class is first used.
        /// </summary>
        private static readonly ISelectorService s_selectorService = new SelectorService();
        private static readonly IUIAutomationScopeInfoService s_scopeInfoService = new UIAutomationScopeInfoService();

        /// <summary>
        /// The lambdas take ActivityValidationInfo, but ToBool and ToValidationMessage take
        /// ActivityValidationStatus. The implicit conversion in between is what runs the scope's
        /// selector validation before any message is chosen.
        /// </summary>
        public static Constraint CheckOwnerApplicationCard(ITargetBase targetActivity)
        {
            return ActivityConstraints.CheckParentChain<Activity, ActivityValidationInfo>(
                (toCheck, info) => CheckParent(targetActivity, toCheck, info),
                (ActivityValidationInfo s) => ToBool(targetActivity, s),
                (ActivityValidationInfo s) => ToValidationMessage(targetActivity, s),
                false);
        }

        /// <summary>
        /// Uses the same parent walk as CheckOwnerApplicationCard but judges only whether a target
        /// or an input element is present. ElementScope, set during the walk, is what this check
        /// reads.
        /// </summary>
        public static Constraint CheckTargetOrInUiElement(ITargetBase targetActivity)
        {
            return ActivityConstraints.CheckParentChain<Activity, ActivityValidationInfo>(
                (toCheck, info) => CheckParent(targetActivity, toCheck, info),
                (ActivityValidationInfo s) => ToBoolCheckTargetOrInUiElement(targetActivity, s),
                (ActivityValidationInfo s) => ToValidationMessageCheckTargetOrInUiElement(targetActivity, s),
                false);
        }

        /// <summary>
        /// Called per ancestor with the info from the previous call; null on the first call starts
        /// a fresh one. A scope whose guid matches stops further changes, while a scope whose guid
        /// differs is only remembered. Example: the activity has guid G, the nearest card has guid
        /// H and an outer card has G. The walk first records the inner card with AnyCardFound, then
        /// sets CardFound and replaces Scope with the outer card.
        /// </summary>
        internal static ActivityValidationInfo CheckParent(ITargetBase targetActivity, Activity scope, ActivityValidationInfo currentInfo)
        {
            if (currentInfo == null) currentInfo = new ActivityValidationInfo();
            // Once a matching card or external scope is found, outer ancestors are ignored,
            // including for ElementScope.
            if (currentInfo.Status.HasFlag(ActivityValidationStatus.CardFound) || currentInfo.Status.HasFlag(ActivityValidationStatus.ExternalCardFound)) { return currentInfo; }

            // This is set before the scope-type checks, so any element scope between the activity
            // and its card counts.
            if (scope is IElementScope) currentInfo.Status |= ActivityValidationStatus.ElementScope;

            var scopeGuid = targetActivity.GetScopeGuid();
            // An activity with no scope guid matches only an NApplicationCard, unless it may
            // attach to external scopes.
            if (scopeGuid == null && scope is not NApplicationCard && !targetActivity.CanAutoAttachToExternalScopes()) { return currentInfo; }
            if (!s_scopeInfoService.IsUIAutomationScope(scope.GetType())) { return currentInfo; }

            currentInfo.Activity ??= targetActivity;
            currentInfo.Status |= ActivityValidationStatus.AnyCardFound;

            var identifier = s_scopeInfoService.GetIdentifier(scope);
            // A null identifier with a set guid counts as a mismatch. Scope keeps the first
            // mismatching scope found, so a message can still be based on it if no match turns up.
            if (scopeGuid != null && scopeGuid != identifier?.ScopeGuid)
            {
                currentInfo.Scope ??= scope;
                return currentInfo;
            }

            currentInfo.Status |= scope is NApplicationCard
                ? ActivityValidationStatus.CardFound : ActivityValidationStatus.ExternalCardFound;

            // This overwrites any mismatching scope recorded earlier, so validation runs against
            // the matching one.
            currentInfo.Scope = scope;
            return currentInfo;
        }


    /// <summary>
    /// The first NApplicationCard or IBrowserScope found decides the result, and later ancestors
    /// leave it unchanged. The status is replaced, not combined, so flags passed in before a find
    /// are dropped.
    /// </summary>
    internal static BrowserDataValidationStatus CheckCompatibleParentBrowser(Activity parentBrowser, IEnumerable<NBrowserType> compatible, BrowserDataValidationStatus status)
    {
        if (status.HasFlag(BrowserDataValidationStatus.CardFound) || status.HasFlag(BrowserDataValidationStatus.BrowserScopeFound)) return status;
        if (parentBrowser is NApplicationCard appCard)
        {
            status = BrowserDataValidationStatus.CardFound;
            if (IsCompatibleBrowserType(appCard, compatible)) status |= BrowserDataValidationStatus.CardIsCompatibleBrowser;
        }
        else if (parentBrowser is IBrowserScope)
        {
            status = BrowserDataValidationStatus.BrowserScopeFound;
        }
        return status;
    }

    private static bool IsCompatibleBrowserType(NApplicationCard appCard, IEnumerable<NBrowserType> compatible)
    {
        // Returns true only if there is an input element, or if the card's TargetApp selector is a
        // literal, non-blank string whose browser type is in the compatible set. A null TargetApp
        // makes the comparison null == true, so the result is false.
        if (appCard == null) return false;

        if (appCard.InUiElement?.Expression != null) // In theory Target App Selector must be empty
                                                        // (which means we have no browser type) if
                                                        // InUiElement is set, but we do not
                                                        // validate that, so we need this check
            return true;

        string selector = null;
        var success = appCard.TargetApp?.Selector.TryGetInArgumentValue(out selector) == true;

        return success && !String.IsNullOrWhiteSpace(selector)
            && compatible.Contains(s_selectorService.GetBrowserType(selector));
    }

        /// <summary>
        /// A status is valid when no message is produced.
        /// </summary>
        private static bool ToBool(ITargetBase targetActivity, ActivityValidationStatus status) => String.IsNullOrWhiteSpace(ToValidationMessage(targetActivity, status));

        /// <summary>
        /// Checks run in order and the first hit wins. The order is: an activity-specific message,
        /// then a missing card, then a required browser, then a wrong card selector, then a wrong
        /// verify-target selector.
        /// </summary>
        internal static string ToValidationMessage(ITargetBase targetActivity, ActivityValidationStatus status)
        {
            var strType = (targetActivity as IActivityValidationAppCard)?.GetActivityAppCardExceptionMessage(status);
            if (!System.SystemExtensions.IsNullOrEmpty(strType)) return strType;

            var options = targetActivity.GetActivityOptions();
            if (!status.HasFlag(ActivityValidationStatus.CardFound) && !status.HasFlag(ActivityValidationStatus.ExternalCardFound))
            {
                // No error when the card is optional, or when an input element is given and the
                // options don't require a card for it.
                if (options.IsAppCardOptional || (targetActivity?.InUiElement?.Expression != null && !options.RequiresAppCardOnInputElement))
                    return null;

                // When the activity has a scope guid and some card was found but none matched,
                // there is no "required" error here. The walk falls through to the selector
                // checks, which then see the flags of the mismatching scope.
                if (targetActivity.GetScopeGuid() == null || !status.HasFlag(ActivityValidationStatus.AnyCardFound))
                    return targetActivity is BrowserActivityBase
                        ? UiPath_UIAutomationNext.BrowserRequiredMessage
                        : UiPath_UIAutomationNext.ScreenScopeRequired;
            }

            // A variable or empty card selector, or a card driven by an input element, can't be
            // checked for being a browser, so the browser requirement is skipped for it.
            if (!status.HasFlag(ActivityValidationStatus.CardIsBrowser) && !status.HasFlag(ActivityValidationStatus.CardInputUiElementIsSet)
                && !status.HasFlag(ActivityValidationStatus.CardSelectorIsEmptyOrVariable) && options.IsAppCardBrowserRequired)
                return UiPath_UIAutomationNext.BrowserRequiredMessage;

            if (status.HasFlag(ActivityValidationStatus.IncorrectCard))
                return UiPath_UIAutomationNext.ScreenScopeSelectorMessage;

            if (status.HasFlag(ActivityValidationStatus.VerifyIncorrectCard))
                return String.Format(UiPath_UIAutomationNext.VerifyScreenScopeSelectorMessage, UiPath_UIAutomationNext.PropertyVerifyExecution);

            return null;
        }

        private static bool ToBoolCheckTargetOrInUiElement(ITargetBase targetActivity, ActivityValidationStatus status) => String.IsNullOrWhiteSpace(ToValidationMessageCheckTargetOrInUiElement(targetActivity, status));

        /// <summary>
        /// Validation is skipped inside an element scope and enforced only when TargetMode is
        /// AlwaysRequired. If input elements aren't supported, only Target satisfies it; otherwise
        /// Target or a non-empty InUiElement does.
        /// </summary>
        internal static string ToValidationMessageCheckTargetOrInUiElement(ITargetBase targetActivity, ActivityValidationStatus status)
        {
            if (status.HasFlag(ActivityValidationStatus.ElementScope))
                return null;

            var options = targetActivity.GetActivityOptions();
            if (options.TargetMode == TargetRequireMode.AlwaysRequired)
            {
                if (!options.IsInputElementSupported && targetActivity.Target == null)
                    return UiPath_UIAutomationNext.TargetRequired;

                if (targetActivity.Target == null && targetActivity.InUiElement.IsEmpty())
                    return UiPath_UIAutomationNext.TargetOrUiElementRequired;
            }

            return null;
        }

        /// <summary>
        /// Returns flags only and leaves message choice to ToValidationMessage. With no TargetApp
        /// it returns after the selector flag, so no browser or mismatch flags are set.
        /// </summary>
        internal static ActivityValidationStatus ValidateApplicationCard(NApplicationCard appCard, ITargetBase targetActivity)
        {
            var status = ActivityValidationStatus.None;

            if (appCard.InUiElement?.Expression != null)
                status |= ActivityValidationStatus.CardInputUiElementIsSet;

            if (appCard.TargetApp == null)
            {
                status |= ActivityValidationStatus.CardSelectorIsEmptyOrVariable;
                return status;
            }

            // A card counts as a browser either through its BrowserType property or through the
            // browser type derived from its selector below.
            if (appCard.TargetApp.BrowserType != NBrowserType.None)
                status |= ActivityValidationStatus.CardIsBrowser;

            if (!appCard.TargetApp.Selector.TryGetInArgumentValue(out var appSelector) || String.IsNullOrWhiteSpace(appSelector))
                status |= ActivityValidationStatus.CardSelectorIsEmptyOrVariable;

            // The mismatch checks need a literal card selector to compare against the targets'
            // scope selectors with IsSameParent.
            if (!string.IsNullOrWhiteSpace(appSelector))
            {
                string windowSelector = null;

                if (targetActivity.Target is { } targetAnchorable
                    && targetAnchorable.ScopeSelectorArgument.TryGetInArgumentValue(out windowSelector)
                    && !string.IsNullOrWhiteSpace(windowSelector)
                    && !s_selectorService.IsSameParent(appSelector, windowSelector))
                {
                    // Loose targets are exempt from the card-mismatch flag.
                    if (targetActivity is not ITargetLooseSupport { IsLoose: true })
                        status |= ActivityValidationStatus.IncorrectCard;
                }

                // VerifyExecution validation
                if (targetActivity is IVerifyExecutionActivity verify)
                {
                    // The verify target is checked only when it isn't loose. Its mismatch sets
                    // VerifyIncorrectCard, so it gets its own message.
                    if (verify.VerifyOptions?.Target is { } verifyTargetAnchorable
                        && !verify.VerifyOptions.IsLoose
                        && verifyTargetAnchorable.ScopeSelectorArgument.TryGetInArgumentValue(out windowSelector)
                        && !string.IsNullOrWhiteSpace(windowSelector)
                        && !s_selectorService.IsSameParent(appSelector, windowSelector))
                    {
                        status |= ActivityValidationStatus.VerifyIncorrectCard;
                    }

                }

                if (s_selectorService.GetBrowserType(appSelector) != NBrowserType.None)
                    status |= ActivityValidationStatus.CardIsBrowser;
            }
            return status;
        }

        internal static ActivityValidationStatus ValidateExternalScope(Activity scope, ITargetBase activity)
        {
            var identifier = s_scopeInfoService.GetIdentifier(scope);
            return ValidateExternalScope(identifier, activity);
        }

        /// <summary>
        /// Without process names there is nothing to compare, so no flags are set. Otherwise the
        /// app name taken from each target's scope selector must appear among the scope's process
        /// names, ignoring case.
        /// </summary>
        internal static ActivityValidationStatus ValidateExternalScope(IUIAutomationScopeIdentifier identifier, ITargetBase activity)
        {
            var status = ActivityValidationStatus.None;

            if (identifier?.ProcessNames == null)
                return status;

            string windowSelector = null;

            if (activity.Target is { } targetAnchorable &&
                targetAnchorable.ScopeSelectorArgument.TryGetInArgumentValue(out windowSelector) &&
                !string.IsNullOrWhiteSpace(windowSelector) &&
                !identifier.ProcessNames.Contains(s_selectorService.GetAppName(windowSelector, true), StringComparison.OrdinalIgnoreCase))
            {
                status |= ActivityValidationStatus.IncorrectCard;
            }

            //  VerifyExecution validation
            if (activity is IVerifyExecutionActivity targetActivity)
            {
                if (targetActivity.VerifyOptions?.Target is { } verifyTargetAnchorable
                    && !targetActivity.VerifyOptions.IsLoose
                    && verifyTargetAnchorable.ScopeSelectorArgument.TryGetInArgumentValue(out windowSelector)
                    && !string.IsNullOrWhiteSpace(windowSelector)
                    && !identifier.ProcessNames.Contains(s_selectorService.GetAppName(windowSelector, true), StringComparison.OrdinalIgnoreCase))
                {
                    status |= ActivityValidationStatus.VerifyIncorrectCard;
                }

            }

            return status;
        }
    }

    /// <summary>
    /// Carries state along the parent walk: the flags so far, the activity being validated, and the
    /// scope chosen for selector validation.
    /// </summary>
    internal class ActivityValidationInfo
    {
        public ActivityValidationStatus Status { get; set; }
        public ITargetBase Activity { get; set; }
        public Activity Scope { get; set; }
        /// <summary>
        /// Makes sure the scope is validated at most once, however many times the info is
        /// converted.
        /// </summary>
        private bool _isScopeValidated;

        public static explicit operator ActivityValidationInfo(ActivityValidationStatus status) => new() { Status = status };

        /// <summary>
        /// This conversion adds the scope validation flags into Status, so it changes the info it
        /// reads. A null info converts to None.
        /// </summary>
        public static implicit operator ActivityValidationStatus(ActivityValidationInfo info)
        {
            if (info == null)
                return ActivityValidationStatus.None;

            if (!info._isScopeValidated && info.Scope is { } scope)
            {
                if (scope is NApplicationCard appCard)
                    info.Status |= ActivityConstraint.ValidateApplicationCard(appCard, info.Activity);
                else
                    info.Status |= ActivityConstraint.ValidateExternalScope(scope, info.Activity);

                info._isScopeValidated = true;
            }

            return info.Status;
        }
    }
}
