/*
 * Holds a feedback telemetry payload with the same identifying fields as the applied-suggestion
 * event, plus whether the suggestion was judged good.
 */
namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.Telemetry
{
    internal class FeedbackTelemetry
    {
        public string ActivityType { get; set; }
        public string CollectedDataId { get; set; }
        public string DetectionId { get; set; }
        public string FailedTargetGuid { get; set; }
        public string StrategyId { get; set; }
        public bool GoodSuggestion { get; set; }
    }
}
