/*
 * Design-time activity rule that checks an activity's URL, file path and selector application
 * names against allow and deny list parameters. WhitelistBlacklistAppsUrlsRuleDefinition does the
 * checking. Only activities from this package's assembly are inspected. Values come from the
 * activity's target application property when present, otherwise from its own arguments, and each
 * rejected value adds one message.
 */
using System.Collections.Generic;
using System.Diagnostics;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Rules;
using UiPath.UIAutomationNext.Rules.Models;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.UIAutomationNext.Activities.Rules.Security
{
    internal static class WhitelistBlacklistAppsUrlsRule
    {
        private const string RuleId = "UX-SEC-010";

        internal static Rule<IActivityModel> Get()
        {
            var rule = new Rule<IActivityModel>(
                    UiPath_UIAutomationNext.UX_SEC_010_Name,
                    RuleId,
                    Inspect)
            {
                ErrorLevel = TraceLevel.Warning,
                RecommendationMessage = UiPath_UIAutomationNext.UX_SEC_010_Recommendation,
                ApplicableScopes = new List<string> { "BusinessRule" }
            };

            // Registers four list parameters, for denied apps, allowed apps, denied URLs and
            // allowed URLs.
            return rule
                    .WithParameter("blacklistApps", UiPath_UIAutomationNext.UX_SEC_010_BlacklistedAppsParam)
                    .WithParameter("whitelistApps", UiPath_UIAutomationNext.UX_SEC_010_WhitelistedAppsParam)
                    .WithParameter("blacklistUrls", UiPath_UIAutomationNext.UX_SEC_010_BlacklistedUrlsParam)
                    .WithParameter("whitelistUrls", UiPath_UIAutomationNext.UX_SEC_010_WhitelistedUrlsParam);
        }

        private static InspectionResult Inspect(IActivityModel activity, Rule ruleInstance)
        {
            // Activities from other assemblies are never checked by this rule.
            if (!RulesHelper.IsInAssembly(activity))
            {
                return InspectionResult.Empty;
            }

            var inspectionResult = new InspectionResult();
            var targetApplication = activity.GetProperty(UiPath_UIAutomationNext.PropertyTargetApplication);
            // Activities that hold their URL and file path in a nested target application are read
            // through it; other activities supply these arguments directly.
            var arguments = targetApplication?.Arguments ?? activity.Arguments;
            // The definition reads parameter values by key through this lookup rather than
            // receiving them as fixed values.
            var ruleDefinition = new WhitelistBlacklistAppsUrlsRuleDefinition(key => ruleInstance.Parameters[key].Value);

            var url = arguments.GetArgumentValue(UiPath_UIAutomationNext.PropertyUrl);
            if (!ruleDefinition.IsValidUrl(url))
            {
                inspectionResult.Messages.Add(FormatError(url, isUrl: true));
            }

            var filePath = arguments.GetArgumentValue(UiPath_UIAutomationNext.PropertyFilePath);
            if (!ruleDefinition.IsValidApplication(filePath))
            {
                inspectionResult.Messages.Add(FormatError(filePath));
            }

            // The selector is read only from the target application, never from the activity's own
            // arguments.
            var selector = targetApplication.GetArgument(UiPath_UIAutomationNext.PropertySelector);
            // Each application name found in the selector expression is checked separately, so
            // several rejected names give several messages.
            foreach (var selectorApp in RulesSelectorHelper.GetAppNames(selector?.DefinedExpression))
            {
                if (!ruleDefinition.IsValidApplication(selectorApp))
                {
                    inspectionResult.Messages.Add(FormatError(selectorApp));
                }
            }

            return ruleInstance.GetResult(inspectionResult);
        }

        /// <summary>
        /// Chooses the URL or the application message template and inserts the value as is, without
        /// quotes.
        /// </summary>
        private static string FormatError(string appOrUrl, bool isUrl = false)
        {
            return string.Format(isUrl ? UiPath_UIAutomationNext.UX_SEC_010_ErrorFormat_Url : UiPath_UIAutomationNext.UX_SEC_010_ErrorFormat_App, appOrUrl);
        }
    }
}
