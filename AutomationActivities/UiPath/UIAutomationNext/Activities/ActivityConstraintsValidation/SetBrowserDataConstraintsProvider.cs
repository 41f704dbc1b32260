/*
 * Validates NSetBrowserData along the same lines as the get-browser-data provider.
 * CheckCompatibleParentBrowser fills BrowserDataValidationStatus flags along the parent chain, and
 * ToValidationMessage maps them to a message. ToBool passes exactly when that message is null or
 * whitespace.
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
    internal class SetBrowserDataConstraintsProvider : IActivityConstraintProvider
    {
        public IEnumerable<Constraint> GetConstraints(Activity activity)
        {
            if (!(activity is NSetBrowserData asSetBrowserData))
            {
                yield break;
            }

            yield return ActivityConstraints.CheckParentChain<Activity, BrowserDataValidationStatus>(
                                        (parentBrowser, status) => ActivityConstraint.CheckCompatibleParentBrowser(parentBrowser, BrowserDataTypes.Data, status),
                                        s => ToBool(asSetBrowserData, s),
                                        s => ToValidationMessage(asSetBrowserData, s));
        }

        private static bool ToBool(NSetBrowserData targetActivity, BrowserDataValidationStatus status) => string.IsNullOrWhiteSpace(ToValidationMessage(targetActivity, status));

        /// <summary>
        /// Only a set Browser skips the parent checks, with no BrowserType alternative, and a
        /// missing card yields a message that Browser must be set. A found browser scope passes
        /// before any card flag is read. An incompatible card gets a message listing the
        /// BrowserDataTypes.Data names.
        /// </summary>
        private static string ToValidationMessage(NSetBrowserData targetActivity, BrowserDataValidationStatus status)
        {
            if (!targetActivity.Browser.IsEmpty())
            {
                return null;
            }

            if (status.HasFlag(BrowserDataValidationStatus.BrowserScopeFound))
            {
                return null;
            }

            if (!status.HasFlag(BrowserDataValidationStatus.CardFound))
            {
                return string.Format(UiPath_UIAutomationNext.FieldMustBeSetMessage, UiPath_UIAutomationNext.PropertyBrowser);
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
