/*
 * Validates NGetBrowserData at design time. CheckCompatibleParentBrowser walks the parent chain
 * and fills BrowserDataValidationStatus flags, which are then turned into a message. ToBool and
 * ToValidationMessage share one decision: the check passes exactly when the message is null or
 * whitespace, so the predicate and the hint always agree.
 */
using System.Activities;
using System.Activities.Validation;
using System.Collections.Generic;
using UiPath.Core;
using UiPath.Shared.Activities;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.ActivityConstraintsValidation
{
    internal class GetBrowserDataConstraintsProvider : IActivityConstraintProvider
    {
        public IEnumerable<Constraint> GetConstraints(Activity activity)
        {
            if (!(activity is NGetBrowserData asGetBrowserData))
            {
                yield break;
            }

            yield return ActivityConstraints.CheckParentChain<Activity, BrowserDataValidationStatus>(
                                        (parentBrowser, status) => ActivityConstraint.CheckCompatibleParentBrowser(parentBrowser, BrowserDataTypes.Data, status),
                                        s => ToBool(asGetBrowserData, s),
                                        s => ToValidationMessage(asGetBrowserData, s));
        }

        private static bool ToBool(NGetBrowserData targetActivity, BrowserDataValidationStatus status) => string.IsNullOrWhiteSpace(ToValidationMessage(targetActivity, status));

        /// <summary>
        /// Checks run in order. A set Browser or BrowserType passes outright. Otherwise an
        /// enclosing browser scope passes. Otherwise a missing card asks for Browser or
        /// BrowserType, and a card that isn't a compatible browser gets a message listing the
        /// BrowserDataTypes.Data names.
        /// </summary>
        private static string ToValidationMessage(NGetBrowserData targetActivity, BrowserDataValidationStatus status)
        {
            if (!targetActivity.Browser.IsEmpty() || !targetActivity.BrowserType.IsEmpty())
            {
                return null;
            }

            // BrowserScopeFound is read before CardFound, so a browser scope satisfies the
            // activity whatever the card flags say.
            if (status.HasFlag(BrowserDataValidationStatus.BrowserScopeFound))
            {
                return null;
            }

            if (!status.HasFlag(BrowserDataValidationStatus.CardFound))
            {
                return string.Format(UiPath_UIAutomationNext.ThisOrThatRequired, UiPath_UIAutomationNext.PropertyBrowser, UiPath_UIAutomationNext.PropertyBrowserType);
            }

            if (!status.HasFlag(BrowserDataValidationStatus.CardIsCompatibleBrowser))
            {
                return string.Format(UiPath_UIAutomationNext.CompatibleBrowserRequiredMessage, UiPath_UIAutomationNext.ActivityNameApplicationCard, string.Join(", ", BrowserDataTypes.Data));
            }

            // Card found and compatible: no message, so ToBool returns true.
            return null;
        }
    }
}
