using UiPath.Studio.Analyzer.Models;

namespace UiPath.Core.Activities.Rules
{
    /// <summary>
    /// Tells the workflow analyzer rules which activities are the classic UI automation activities.
    /// </summary>
    internal static class RulesHelper
    {
        private const string ActivitiesNamespace = "UiPath.Core.Activities.";

        public static bool IsInAssembly(IActivityModel activityModel) =>
            activityModel?.Type?.StartsWith(ActivitiesNamespace, System.StringComparison.Ordinal) == true;
    }
}
