/*
 * Design-time analyzer rule that warns when a selector of an activity carries an attribute value
 * shaped like an email address. Inspect walks the selectors from RulesHelper.GetSelectors, parses
 * each one, and adds one message per offending selector. IsEmail decides what counts as an email.
 */
using System.Diagnostics;
using System.Linq;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using static UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Rules.Security
{
    internal static class SelectorEmailDataRule
    {
        private const string RuleId = "UI-SEC-004";

        internal static UiPath.Studio.Activities.Api.Analyzer.Rules.Rule<UiPath.Studio.Analyzer.Models.IActivityModel> Get()
        {
            return new UiPath.Studio.Activities.Api.Analyzer.Rules.Rule<UiPath.Studio.Analyzer.Models.IActivityModel>(UI_SEC_004_Name, RuleId, Inspect)
            {
                ErrorLevel = TraceLevel.Warning,
                RecommendationMessage = UI_SEC_004_Recommendation
            };
        }

        private static UiPath.Studio.Activities.Api.Analyzer.Rules.InspectionResult Inspect(UiPath.Studio.Analyzer.Models.IActivityModel activityModel, UiPath.Studio.Activities.Api.Analyzer.Rules.Rule ruleInstance)
        {
            var result = new UiPath.Studio.Activities.Api.Analyzer.Rules.InspectionResult();
            foreach (var selector in RulesHelper.GetSelectors(activityModel))
            {
                // Selectors that fail to parse are skipped without a message.
                if (RulesSelectorHelper.TryGetSelector(selector.Value, out var selectorResult))
                {
                    // Adds one message per selector, however many attributes match, naming the
                    // selector's display path and the activity.
                    if (selectorResult.Tags.Any(tag => tag.Attributes.Any(att => IsEmail(att.Value))))
                    {
                        result.Messages.Add(string.Format(UI_SEC_004_ErrorFormat, selector.DisplayPath, activityModel.DisplayName));
                    }
                }
            }

            return ruleInstance.GetResult(result);
        }
        
        /// <summary>
        /// A value without @ or without a dot returns false before any parsing. Values that pass
        /// this prefilter go to the MailAddress constructor, which throws on malformed input; the
        /// exception is caught and turned into false.
        /// </summary>
        internal static bool IsEmail(string email)
        {
            // email validation after the '@' symbol doesn't have a specific standard nowadays; 
            // therefore, these are just basic checks to spot user profile emails
            if (string.IsNullOrWhiteSpace(email) || !email.Contains("@") || !email.Contains("."))
            {
                return false;
            }

            try
            {
                new System.Net.Mail.MailAddress(email);
                return true;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
