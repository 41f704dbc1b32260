/*
 * Design-time analyzer rule that warns when a selector uses an attribute whose name is on a
 * configurable deny list, which by default holds only idx. Get registers the rule together with
 * that list parameter. Inspect reads the parameter and splits it into names. For each selector
 * from RulesHelper.GetSelectors, it reports every distinct listed attribute found, except the
 * Index attribute with value *.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;
using static UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Rules.Usage
{
    internal static class NonAllowedAttributesRule
    {
        private const string RuleId = "UI-USG-011";

        private const string NonAllowedAttributesKey = "nonAllowedAttributes";

        /// <summary>
        /// Used both as the parameter's registered default and as the fallback when the configured
        /// value is null or empty.
        /// </summary>
        private static readonly string DefaultValue = "idx";
        private static readonly char[] Separators = { ' ', ',', ';' };

        internal static UiPath.Studio.Activities.Api.Analyzer.Rules.Rule<UiPath.Studio.Analyzer.Models.IActivityModel> Get()
        {
            var rule = new Rule<UiPath.Studio.Analyzer.Models.IActivityModel>(UI_USG_011_Name, RuleId, Inspect)
            {
                ErrorLevel = TraceLevel.Warning,
                RecommendationMessage = UI_USG_011_Recommendation
            }.WithParameter(NonAllowedAttributesKey, string.Format(UI_USG_011_NonAllowedAttributesParam, DefaultValue), DefaultValue);
            return rule;
        }

        private static UiPath.Studio.Activities.Api.Analyzer.Rules.InspectionResult Inspect(UiPath.Studio.Analyzer.Models.IActivityModel activityModel, UiPath.Studio.Activities.Api.Analyzer.Rules.Rule ruleInstance)
        {
            var value = DefaultValue;

            if (!string.IsNullOrEmpty(ruleInstance.Parameters[NonAllowedAttributesKey].Value))
            {
                value = ruleInstance.Parameters[NonAllowedAttributesKey].Value;
            }

            var result = new UiPath.Studio.Activities.Api.Analyzer.Rules.InspectionResult();

            // Space, comma and semicolon all separate names, and empty pieces are dropped, so
            // "idx, name;tag" gives idx, name and tag. Names are later matched case-sensitively.
            var nonAllowedAttributes = value.Split(Separators, StringSplitOptions.RemoveEmptyEntries);

            foreach (var selector in RulesHelper.GetSelectors(activityModel))
            {
                foreach (var nonAllowedAttribute in GetNonAllowedAttributes(nonAllowedAttributes, selector.Value))
                {
                    result.Messages.Add(string.Format(UI_USG_011_ErrorFormat, selector.DisplayPath, nonAllowedAttribute, activityModel.DisplayName));
                }
            }

            return ruleInstance.GetResult(result);
        }

        /// <summary>
        /// Unparsable selectors yield nothing. The found set limits each attribute name to one
        /// report per selector, across all of its tags.
        /// </summary>
        private static IEnumerable<string> GetNonAllowedAttributes(string[] attributes, string selector)
        {
            if (!RulesSelectorHelper.TryGetSelector(selector, out SelectorModel selectorResult))
            {
                yield break;
            }

            var found = new HashSet<string>();
            foreach (var tag in selectorResult.Tags)
            {
                foreach (var attribute in tag.Attributes)
                {
                    var name = attribute.Name;
                    var value = attribute.Value;
                    // A whitelisted occurrence is not recorded as found. So with idx='*' in one
                    // tag and idx='3' in another, idx='3' is still reported.
                    if (!found.Contains(name) && attributes.Contains(name) && !IsWhitelisted(name, value))
                    {
                        found.Add(name);
                        yield return name + "='" + value.Truncate(16) + "'";
                    }
                }
            }
        }

        /// <summary>
        /// Only the Index attribute with the wildcard value * is exempt.
        /// </summary>
        private static bool IsWhitelisted(string name, string value)
        {
            return name == UiNodeAttribute.Index && value == "*";
        }
    }
}
