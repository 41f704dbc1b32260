/*
 * Project-settings rule, disabled by default, that compares the project's audit log level setting
 * with the level named in the rule's "logLevel" parameter. A warning naming both levels is raised
 * when they differ. No result is produced when the setting is absent, the parameter is blank or
 * fails to parse, or the two levels are equal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.PropertySettings;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

namespace UiPath.UIAutomationNext.Activities.Rules.ProjectSettings
{
    internal static class AuditLogLevelRule
    {
        private const string RuleId = "UI-PST-001";
        /// <summary>
        /// Key of the parameter that holds the expected audit log level as an enum name.
        /// </summary>
        private const string ParameterLogLevel = "logLevel";

        internal static Rule<IProjectModel> Get()
        {
            var rule = new Rule<IProjectModel>(
                    UiPath_UIAutomationNext.UI_PST_001_Name,
                    RuleId,
                    Inspect)
            {
                RecommendationMessage = UiPath_UIAutomationNext.UI_PST_001_Recommendation,
                DefaultIsEnabled = false,
                DefaultErrorLevel = TraceLevel.Warning,
                ApplicableScopes = new List<string> { "BusinessRule" }
            };

            return rule
                .WithParameter(ParameterLogLevel, UiPath_UIAutomationNext.UI_PST_001_Param);
        }

        private static InspectionResult Inspect(IProjectModel projectModel, Rule ruleInstance)
        {
            AuditLogLevel projectSettingsLogLevel = default;
            // TryGetValue fills the local through ref; if the project has no audit log level
            // setting, the rule has nothing to compare and passes.
            if (!PropertySettings.ProjectSettings.TryGetValue(Property.AuditLogLevel.Key, ref projectSettingsLogLevel))
            {
                return InspectionResult.Empty;
            }

            // ?. yields null when the parameter entry is null, which the blank check below treats
            // as unset.
            var parameterLogLevelString = ruleInstance.Parameters[ParameterLogLevel]?.Value;
            // Enum.TryParse without the ignoreCase flag is case-sensitive, so the parameter must
            // match the enum member's spelling exactly.
            if (string.IsNullOrWhiteSpace(parameterLogLevelString)
                || !Enum.TryParse(parameterLogLevelString, out AuditLogLevel parameterLogLevel)
                || projectSettingsLogLevel == parameterLogLevel)
            {
                return InspectionResult.Empty;
            }

            return new InspectionResult()
            {
                ErrorLevel = ruleInstance.ErrorLevel,
                HasErrors = true,
                RecommendationMessage = UiPath_UIAutomationNext.UI_PST_001_Recommendation,
                Messages = new[] { string.Format(UiPath_UIAutomationNext.UI_PST_001_Error, projectSettingsLogLevel, parameterLogLevel) },
                DocumentationLink = ruleInstance.GetDocumentationLink()
            };
        }
    }
}
