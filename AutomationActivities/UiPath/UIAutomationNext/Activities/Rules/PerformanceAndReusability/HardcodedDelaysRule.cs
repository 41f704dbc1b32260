/*
 * Warning rule that flags an activity whose delay argument is a plain integer literal. Inspect
 * covers classic activities, detected by IsClassic through the core RulesHelper, and activities
 * that the unqualified RulesHelper.IsInAssembly accepts; every other activity gets the empty
 * result. Classic activities are matched against both the classic and the modern delay names,
 * while other activities are matched against the modern names only.
 */
using System.Diagnostics;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;
using UiPath.Core.Activities.Rules;
using UiPath.Core.Activities.Properties;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Rules.PerformanceAndReusability
{
	internal static class HardcodedDelaysRule
	{
		private const string RuleId = "UI-PRR-004";

		internal static Rule<IActivityModel> Get() => new Rule<IActivityModel>(
			UiPath_UIAutomationNext.UI_PRR_004_Name,
			RuleId,
			Inspect
		)
		{
			RecommendationMessage = UiPath_UIAutomationNext.UI_PRR_004_Recommendation,
			ErrorLevel = TraceLevel.Warning
		};

		private static InspectionResult Inspect(IActivityModel activityModel, Rule ruleInstance)
		{
			bool classic = IsClassic(activityModel);

			// An activity that is neither classic nor in the checked assembly returns early
			// without building a result.
			if (!classic && !RulesHelper.IsInAssembly(activityModel))
				return InspectionResultExtensions.Empty;

			var inspectionResult = new InspectionResult();

			foreach (var argument in activityModel.Arguments)
			{
				// int.TryParse accepts "500" or "-5". It rejects "500 + x", a variable name,
				// "1.5", an empty value or "3000000000" (beyond the int range), so none of those
				// is reported.
				if (((classic && IsClassicDelay(argument.DisplayName)) || IsModernDelay(argument.DisplayName)) &&
				    int.TryParse(argument.DefinedExpression, out _))
				{
					inspectionResult.Messages.Add(activityModel.FormatErrorMessage(UiPath_UIAutomationNext.UI_PRR_004_ErrorFormat));
					// Breaking at the first literal delay keeps the result to one message per
					// activity, however many delays are hardcoded.
					break;
				}
			}

			return inspectionResult.GetResult(ruleInstance);
		}

		/// <summary>
		/// Fully qualified so that this check uses the core activities RulesHelper, whichever
		/// RulesHelper the unqualified name resolves to.
		/// </summary>
		private static bool IsClassic(IActivityModel activityModel) => UiPath.Core.Activities.Rules.RulesHelper.IsInAssembly(activityModel);

		/// <summary>
		/// Argument display names are compared exactly with the classic resource strings; a name
		/// that differs in any way is not treated as a delay.
		/// </summary>
		private static bool IsClassicDelay(string displayName) => displayName == UiPath_Core_Activities.DelayMS ||
		                                                          displayName == UiPath_Core_Activities.DelayAfter ||
		                                                          displayName == UiPath_Core_Activities.DelayBefore ||
		                                                          displayName ==
		                                                          UiPath_Core_Activities.DelayBetweenKeys ||
		                                                          displayName ==
		                                                          UiPath_Core_Activities.DelayBetweenPagesMS;
		/// <summary>
		/// Same exact comparison against the modern resource strings. Classic activities reach this
		/// check too whenever their name is not a classic delay.
		/// </summary>
		private static bool IsModernDelay(string displayName) => displayName == UiPath_UIAutomationNext.PropertyDelayAfter ||
		                                                         displayName == UiPath_UIAutomationNext.PropertyDelayBefore ||
		                                                         displayName ==
		                                                         UiPath_UIAutomationNext.PropertyDelayBetweenActions ||
		                                                         displayName ==
		                                                         UiPath_UIAutomationNext.PropertyDelayBetweenKeys ||
		                                                         displayName ==
		                                                         UiPath_UIAutomationNext.PropertyDelayBetweenPages ||
		                                                         displayName ==
		                                                         UiPath_UIAutomationNext.PropertyDelayBetweenShortcuts;
	}
}
