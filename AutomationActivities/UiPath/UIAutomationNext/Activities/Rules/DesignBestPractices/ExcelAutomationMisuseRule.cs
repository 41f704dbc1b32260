/*
 * Per-activity warning rule that flags an activity whose selectors target Excel and address table
 * cells. Inspect walks the activity's selectors in order. Once a parseable selector is recognised
 * as Excel, that selector and every later one is checked for a tag with a table-column or
 * table-row attribute.
 */
using System.Diagnostics;
using System.Linq;
using UiPath.Studio.Analyzer.Models;
using UiPath.Studio.Activities.Api.Analyzer;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.UIAutomationNext.Rules;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Rules.DesignBestPractices
{
	internal static class ExcelAutomationMisuseRule
	{
		private const string RuleId = "UI-DBP-013";

		internal static Rule<IActivityModel> Get() => new Rule<IActivityModel>(
			UiPath_UIAutomationNext.UI_DBP_013_Name,
			RuleId,
			Inspect) 
		{
			ErrorLevel = TraceLevel.Warning,
			RecommendationMessage = UiPath_UIAutomationNext.UI_DBP_013_Recommendation
		};

		private static InspectionResult Inspect(IActivityModel activityModel, Rule ruleInstance)
		{
			var inspectionResult = new InspectionResult();

			bool excelActivityFound = false;
			foreach (var rulesSelector in RulesHelper.GetSelectors(activityModel))
			{
				// Selectors that fail to parse are skipped and cannot set the Excel flag.
				if (RulesSelectorHelper.TryGetSelector(rulesSelector.Value, out var selector))
				{
					// The flag latches, so a table attribute in any selector after the Excel one
					// counts, while one that comes before it does not.
					if (!excelActivityFound && RulesSelectorHelper.IsExcel(selector))
					{
						excelActivityFound = true;
					}

					if (excelActivityFound && selector.Tags.Any(tag => 
						    tag.GetAttribute((string)UiNodeAttribute.TableCol) != null ||
						    tag.GetAttribute((string)UiNodeAttribute.TableRow) != null))
					{
						inspectionResult.Messages.Add(
							activityModel.FormatErrorMessage(UiPath_UIAutomationNext.UI_DBP_013_ErrorFormat));
						// Stopping at the first hit keeps the result to one message per activity.
						break;
					}
				}
			}

			return inspectionResult.GetResult(ruleInstance);
		}
	}
}
