/*
 * Holds the telemetry payload for one applied recovery suggestion, filled by
 * ApplySuggestionMessageHandler.
 */
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.Telemetry
{
    internal class AppliedRecoverySuggestionTelemetry
    {
        public string ActivityType { get; set; }
        public string CollectedDataId { get; set; }
        public string DetectionId { get; set; }
        public string FailedTargetGuid { get; set; }
        public string StrategyId { get; set; }
        public bool SuggestedFix { get; set; }
        /// <summary>
        /// Defaults to true; the handler always sets it explicitly.
        /// </summary>
        public bool Success { get; set; } = true;
        /// <summary>
        /// A field rather than a property, left null unless the apply result carried a message.
        /// </summary>
        public TelemetryException Exception;
    }
}
