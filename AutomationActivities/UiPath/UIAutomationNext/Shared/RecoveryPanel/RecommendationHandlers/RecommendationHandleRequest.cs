/*
 * Carries everything a recommendation handler needs for one suggestion: the designer model item of
 * the failed activity, the chosen detection and its id, the analysis it came from, and the
 * collected runtime data.
 */
using System.Activities.Presentation.Model;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers
{
    internal class RecommendationHandleRequest
    {
        public ModelItem ModelItem { get; set; }
        public string DetectionId { get; set; }
        /// <summary>
        /// Can be null when no detection in the analysis information matched DetectionId.
        /// </summary>
        public DetectionBase Detection { get; set; }
        public AnalysisResult AnalysisResult { get; set; }
        public AnalysisInformation AnalysisInformation { get; set; }
        public ActivityRuntimeCollectedData CollectedData { get; set; }
    }
}
