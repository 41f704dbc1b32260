/*
 * Warning rule for NTypeInto activities that are not direct children of an NApplicationCard and
 * that target an element of type Image. Such an activity is flagged when its text is non-empty and
 * contains no identifier reference. The expression service on RulesHelper does the tokenizing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UiPath.Core.Activities.Rules;
using UiPath.Studio.Activities.Api.Expressions;
using UiPath.Studio.Analyzer.Models;
using UiPath.Studio.Activities.Api.Analyzer;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Rules.DesignBestPractices
{
	internal static class TypeIntoMisuseRule
	{
		private static readonly string NApplicationCard = typeof(NApplicationCard).AssemblyQualifiedName;
		private static readonly string NTypeIntoType = typeof(NTypeInto).AssemblyQualifiedName;
		private const string RuleId = "UX-DBP-029";

		internal static Rule<IActivityModel> Get() => new Rule<IActivityModel>(
			UiPath_UIAutomationNext.UX_DBP_029_Name,
			RuleId,
			Inspect)
		{
			ErrorLevel = TraceLevel.Warning,
			RecommendationMessage = UiPath_UIAutomationNext.UX_DBP_029_Recommendation,
			ApplicableScopes = new List<string>() { "BusinessRule" }
		};

		private static InspectionResult Inspect(IActivityModel activity, Rule ruleInstance)
		{
			// Only the direct parent is checked, so an NTypeInto nested deeper inside a card is
			// still inspected.
			if (activity.Type != NTypeIntoType || activity.Parent?.Type == NApplicationCard)
				return InspectionResultExtensions.Empty;

			var inspectionResult = new InspectionResult();

			// ElementType is compared as text with "Image". A missing target or element type gives
			// null, and the activity is not reported.
			if (GetElementType(activity.GetProperty(UiPath_UIAutomationNext.Target))?.DefinedExpression !=
			    UIElementType.Image.ToString())
				return inspectionResult.GetResult(ruleInstance);

			var textProperty = activity.GetArgument(UiPath_UIAutomationNext.PropertyText);
			string text = textProperty?.DefinedExpression;

			if (!string.IsNullOrEmpty(text) && !UsesIdentifierToken(text, activity.GetExpressionLanguage()))
				inspectionResult.Messages.Add(activity.FormatErrorMessage(UiPath_UIAutomationNext.UX_DBP_029_ErrorFormat));

			return inspectionResult.GetResult(ruleInstance);
		}

		/// <summary>
		/// The public property is tried first and the internal one second.
		/// </summary>
		private static IPropertyModel GetElementType(IPropertyModel target) =>
			target.GetProperty("ElementType") ?? target.GetInternalProperty("ElementType");

		private static bool UsesIdentifierToken(string expression, string language)
		{
			// 13 is the length of "string.Format". Because the check ignores case,
			// "String.Format(...)" is also reduced to "(...)" before tokenizing.
			if (expression.StartsWith("string.Format", System.StringComparison.OrdinalIgnoreCase))
				expression = expression.Substring(13);

			// If the service is not an IExpressionService or returns no tokens, this yields false,
			// and the caller then adds the message.
			return (RulesHelper.ExpressionService as IExpressionService)
			        ?.GetIdentifierAndLiteralList(expression, language)
			    ?.Any(i => i.TokenType == "IdentifierReference")
			    ?? false;
		}
	}
}
