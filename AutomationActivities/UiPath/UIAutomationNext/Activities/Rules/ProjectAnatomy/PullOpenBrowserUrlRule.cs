/*
 * Project-level rule that reports each Open Browser or application card activity whose URL is
 * given as a literal value. Inspect gathers one formatted line per such activity across all
 * workflows beneath a recommendation header. GetUrl extracts the URL according to the activity's
 * exact type. The result is raised only when the assembled text contains the line tag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using UiPath.Core.Activities.Rules;
using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

using CoreProperties = UiPath.Core.Activities.Properties.UiPath_Core_Activities;

namespace UiPath.UIAutomationNext.Activities.Rules.ProjectAnatomy
{
    internal static class PullOpenBrowserUrlRule
    {
        private const string RuleId = "UI-ANA-016";
        /// <summary>
        /// Inspect searches the assembled message for this marker to decide whether to report.
        /// </summary>
        private const string LineTag = "*";
        /// <summary>
        /// Assembly-qualified type names are compared with the activity's Type string, so only
        /// these exact types match and derived types do not.
        /// </summary>
        private static readonly string s_openBrowserType = typeof(UiPath.Core.Activities.OpenBrowser).AssemblyQualifiedName;
        private static readonly string s_appCardType = typeof(NApplicationCard).AssemblyQualifiedName;

        internal static Rule<IProjectModel> Get()
        {
            return new Rule<IProjectModel>(
                    UiPath_UIAutomationNext.UI_ANA_016_Name,
                    RuleId,
                    Inspect)
            {
                ErrorLevel = TraceLevel.Info,
                RecommendationMessage = UiPath_UIAutomationNext.UI_ANA_016_Description
            };
        }

        private static InspectionResult Inspect(IProjectModel projectModel, Rule ruleInstance)
        {
            var inspectionResult = new StringBuilder()
                                        .AppendLine(UiPath_UIAutomationNext.UI_ANA_016_Recommendation);

            foreach (var workflow in projectModel.Workflows)
            {
                foreach (var recommendationMessage in GetRecommendationLine(workflow))
                {
                    inspectionResult.AppendLine(recommendationMessage);
                }
            }

            var message = inspectionResult.ToString();
            // Decides whether any URL line was added by searching the whole message text for the
            // tag.
            if (!message.Contains(LineTag))
            {
                return InspectionResult.Empty;
            }

            return new InspectionResult()
            {
                ErrorLevel = ruleInstance.ErrorLevel,
                HasErrors = true,
                RecommendationMessage = message,
                Messages = new List<string> { UiPath_UIAutomationNext.UI_ANA_016_ErrorFormat },
                DocumentationLink = ruleInstance.GetDocumentationLink()
            };
        }

        /// <summary>
        /// Yields one line per activity with a non-blank URL; the format arguments are the URL, the
        /// workflow name and the activity name, in that order.
        /// </summary>
        private static IEnumerable<string> GetRecommendationLine(IWorkflowModel workflowModel)
        {
            foreach (var activity in workflowModel.Root.GetActivities())
            {
                var url = GetUrl(activity);
                // Null, empty or whitespace-only URLs are skipped, so such activities produce no
                // line.
                if (!string.IsNullOrWhiteSpace(url))
                {
                    yield return string.Format(UiPath_UIAutomationNext.UI_ANA_016_Recommendation_Url, url, workflowModel.DisplayName, activity.DisplayName);
                }
            }
        }

        private static string GetUrl(IActivityModel activity)
        {
            // For Open Browser, the URL is a direct argument of the activity.
            if (activity.Type == s_openBrowserType)
            {
                return activity.GetArgumentValueIfLiteral(CoreProperties.Url);
            }

            // For the application card, the URL sits on the nested target application property;
            // when that property is missing, ?. returns null and the activity is skipped.
            if (activity.Type == s_appCardType)
            {
                var targetApplication = activity.GetProperty(UiPath_UIAutomationNext.PropertyTargetApplication);
                return targetApplication?.GetArgumentValueIfLiteral(UiPath_UIAutomationNext.PropertyUrl);
            }

            return null;
        }
    }
}
