/*
 * Activity-level reliability rule that flags each selector in which some tag carries an idx
 * attribute greater than a configurable threshold. The threshold defaults to 2. Inspect reads the
 * threshold from the rule parameter and checks every selector property of the activity. It adds
 * one error message per offending selector.
 */
using System.Diagnostics;

using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.UIAutomationNext.Activities.Rules.Reliability
{
    internal static class LargeIdxInSelectorsRule
    {
        private const string RuleId = "UI-REL-001";
        private const string IdxValueKey = "idxValue";
        /// <summary>
        /// Used both as the parameter's default text and as the fallback when the configured value
        /// is not an integer.
        /// </summary>
        private const int DefaultIdx = 2;

        internal static Rule<IActivityModel> Get()
        {
            var rule = new Rule<IActivityModel>(
                    UiPath_UIAutomationNext.UI_REL_001_Name,
                    RuleId,
                    Inspect)
            {
                ErrorLevel = TraceLevel.Error,
                RecommendationMessage = UiPath_UIAutomationNext.UI_REL_001_Recommendation
            };

            // The parameter description is formatted with the default, and "2" is stored as its
            // default value.
            return rule
                    .WithParameter(IdxValueKey, string.Format(UiPath_UIAutomationNext.UI_REL_001_IdxValueParam, DefaultIdx), DefaultIdx.ToString());
        }

        private static InspectionResult Inspect(IActivityModel activityModel, Rule ruleInstance)
        {
            var inspectionResult = new InspectionResult();
            // A non-numeric parameter value falls back to 2 instead of failing the inspection.
            if (!int.TryParse(ruleInstance.Parameters[IdxValueKey].Value, out var idx))
            {
                idx = DefaultIdx;
            }

            foreach (var selectorProperty in RulesHelper.GetSelectors(activityModel))
            {
                // Each selector is judged on its own, so an activity with two offending selectors
                // gets two messages.
                if (IsSelectorUsingLargeIdx(selectorProperty.Value, idx))
                {
                    inspectionResult.Messages.Add(string.Format(UiPath_UIAutomationNext.UI_REL_001_ErrorFormat, selectorProperty.DisplayPath, activityModel.DisplayName, idx));
                }
            }

            return ruleInstance.GetResult(inspectionResult);
        }

        /// <summary>
        /// Returns true at the first tag whose idx exceeds the threshold; with a threshold of 2,
        /// idx='3' is flagged and idx='2' is not.
        /// </summary>
        private static bool IsSelectorUsingLargeIdx(string selector, int idx)
        {
            // A selector string that cannot be parsed is treated as not using a large idx.
            if (RulesSelectorHelper.TryGetSelector(selector, out SelectorModel selectorModel))
            {
                foreach (var tag in selectorModel.Tags)
                {
                    // A null tag or a missing or non-numeric idx gives TryParse a value it
                    // rejects, so that tag is ignored.
                    if (int.TryParse(tag?.GetAttribute(UiNodeAttribute.Index), out int tagIdx) && tagIdx > idx)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
