/*
 * Error rule, disabled by default, that reports an activity when any of its selectors appears to
 * use a variable placeholder. HasError stops at the first selector that IsSelectorUsingVar
 * accepts, and Inspect then adds a single formatted message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UiPath.Core.Activities.Rules;
using UiPath.Core.Activities.Properties;
using UiPath.Studio.Analyzer.Models;
using UiPath.Studio.Activities.Api.Analyzer;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.UIAutomationNext.Rules;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Rules.DesignBestPractices
{
	internal static class ForbiddenVariablesUsageInSelectors
	{
		private const string RuleId = "UI-DBP-030";

		internal static Rule<IActivityModel> Get() => new Rule<IActivityModel>(
			UiPath_UIAutomationNext.UI_DBP_030_Name,
			RuleId,
			Inspect
		)
		{
			DefaultIsEnabled = false,
			ErrorLevel = TraceLevel.Error,
			RecommendationMessage = UiPath_UIAutomationNext.UI_DBP_030_Recommendation,
			ApplicableScopes = new List<string>() { "BusinessRule" }
		};

		private static InspectionResult Inspect(IActivityModel activityModel, Rule ruleInstance)
		{
			// Activities without a match return the shared empty result without calling GetResult.
			if (!HasError(activityModel))
				return InspectionResultExtensions.Empty;

			var inspectionResult = new InspectionResult
			{
				Messages =
				{
					activityModel.FormatErrorMessage(UiPath_UIAutomationNext.UI_DBP_030_ErrorFormat)
				}
			};

			return inspectionResult.GetResult(ruleInstance);
		}

		private static bool HasError(IActivityModel activityModel)
		{
			foreach (var rulesSelector in RulesHelper.GetSelectors(activityModel))
			{
				if (IsSelectorUsingVar(rulesSelector.Value))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Null or empty selectors never match. Otherwise a selector matches if its raw text
		/// contains "{{", if it cannot be parsed, or if its parsed text form contains "{{". A
		/// selector that fails to parse is therefore reported even when it has no braces.
		/// </summary>
		private static bool IsSelectorUsingVar(string selector) =>
			!selector.IsNullOrEmpty() && 
			(selector.Contains("{{") || !RulesSelectorHelper.TryGetSelector(selector, out var selectorModel) || selectorModel.AsText.Contains("{{"));
	}
}
