/*
 * Project-level analyzer rule that lists every activity whose continue-on-error argument is
 * written literally as the boolean true string. Inspect walks each workflow, and
 * GetRecommendationLine yields lines for that workflow's matching activities. GetArgument chooses
 * which argument name to look for based on the assembly the activity belongs to. A result is
 * reported only when at least one activity line was produced.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using UiPath.UIAutomationNext.Helpers;
using UiPath.UIAutomationNext.Properties;
using UiPath.Studio.Activities.Api.Analyzer.Rules;
using UiPath.Studio.Analyzer.Models;

using CoreProperties = UiPath.Core.Activities.Properties.UiPath_Core_Activities;
using CoreRulesHelper = UiPath.Core.Activities.Rules.RulesHelper;

namespace UiPath.UIAutomationNext.Activities.Rules.ProjectAnatomy
{
    internal static class ContinueOnErrorTrueRule
    {
        /// <summary>
        /// Rule identifier passed to the Rule constructor.
        /// </summary>
        private const string RuleId = "UI-ANA-017";
        /// <summary>
        /// Prefix for a workflow header line in the recommendation text.
        /// </summary>
        private const string WorkflowTag = "*";
        /// <summary>
        /// Prefix for a matching activity line; Inspect also uses it to decide whether anything was
        /// found.
        /// </summary>
        private const string ActivityTag = "**";

        /// <summary>
        /// Builds the rule at Info level; Inspect is called once per project.
        /// </summary>
        internal static Rule<IProjectModel> Get()
        {
            return new Rule<IProjectModel>(
                    UiPath_UIAutomationNext.UI_ANA_017_Name,
                    RuleId,
                    Inspect)
            {
                ErrorLevel = TraceLevel.Info,
                RecommendationMessage = UiPath_UIAutomationNext.UI_ANA_017_Description
            };
        }

        /// <summary>
        /// Concatenates a recommendation header with the lines of every workflow, then decides from
        /// that text whether to report.
        /// </summary>
        private static InspectionResult Inspect(IProjectModel projectModel, Rule ruleInstance)
        {
            var inspectionResult = new StringBuilder()
                                        .AppendLine(UiPath_UIAutomationNext.UI_ANA_017_Recommendation);

            foreach (var workflow in projectModel.Workflows)
            {
                foreach (var recommendationMessage in GetRecommendationLine(workflow))
                {
                    inspectionResult.AppendLine(recommendationMessage);
                }
            }

            var message = inspectionResult.ToString();

            // A workflow header is only yielded together with at least one activity line, so
            // checking for "**" is enough to tell whether any activity matched.
            if (!message.Contains(ActivityTag))
            {
                return InspectionResult.Empty;
            }

            return new InspectionResult()
            {
                ErrorLevel = ruleInstance.ErrorLevel,
                HasErrors = true,
                RecommendationMessage = message,
                Messages = new List<string> { UiPath_UIAutomationNext.UI_ANA_017_ErrorFormat },
                DocumentationLink = ruleInstance.GetDocumentationLink()
            };
        }

        private static IEnumerable<string> GetRecommendationLine(IWorkflowModel workflowModel)
        {
            // Counts matches in this workflow only so that its header is emitted once, just before
            // the first matching activity.
            var count = 0;
            foreach (var activity in workflowModel.Root.GetActivities())
            {
                var argument = GetArgument(activity);
                // The check is an ordinal, case-sensitive string comparison against "True", so an
                // expression written exactly as True matches and lowercase true does not; a
                // missing argument is skipped.
                if (argument is null || bool.TrueString != argument.DefinedExpression)
                {
                    continue;
                }

                if (count == 0)
                {
                    yield return WorkflowTag + " " + workflowModel.DisplayName;
                }

                yield return ActivityTag + " " + activity.DisplayName;
                count++;
            }
        }

        /// <summary>
        /// Returns null when the activity is from neither known assembly or has no argument with
        /// the expected display name.
        /// </summary>
        private static IArgumentModel GetArgument(IActivityModel activity)
        {
            // Core activities are checked first, using the core resource name for the argument;
            // otherwise this package's resource name is used.
            if (CoreRulesHelper.IsInAssembly(activity))
            {
                return activity.Arguments.FirstOrDefault(a => object.Equals(a.DisplayName, CoreProperties.ContinueOnError));
            }

            if (RulesHelper.IsInAssembly(activity))
            {
                return activity.Arguments.FirstOrDefault(a => object.Equals(a.DisplayName, UiPath_UIAutomationNext.PropertyContinueOnError));
            }

            return null;
        }
    }
}
