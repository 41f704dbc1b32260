/*
 * Turns a Feedback message from the recovery panel into a telemetry event; any other message type
 * completes immediately. The work is synchronous, so Handle returns an already completed task.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.Telemetry;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;

internal class FeedbackMessageHandler : IMessageHandler
{
    private readonly IUIATelemetryService _telemetryService;

    public FeedbackMessageHandler(IUIATelemetryService telemetryService)
    {
        _telemetryService = telemetryService;
    }

    public Task Handle(RecoverySummaryCollection summary, string loadedContentFile, ActivityRuntimeCollectedData collectedData, IBaseMessage message, ICommunication communication)
    {
        if (message is not Feedback fb)
        {
            return Task.CompletedTask;
        }

        SendTelemetry(collectedData, fb);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Fields read from collectedData are null-conditional, so a missing collectedData, RuntimeInfo
    /// or FailedTarget leaves the matching telemetry field null instead of throwing. StrategyId is
    /// filled from the feedback's AnalysisInformationId.
    /// </summary>
    private void SendTelemetry(ActivityRuntimeCollectedData collectedData, Feedback feedback)
    {
        var feedbackTelemetry = new FeedbackTelemetry()
        {
            CollectedDataId = collectedData?.Id,
            ActivityType = collectedData?.RuntimeInfo?.ActivityTypeName,
            DetectionId = feedback.DetectionId,
            StrategyId = feedback.AnalysisInformationId,
            GoodSuggestion = feedback.IsPositive,
            FailedTargetGuid = collectedData?.FailedTarget?.Guid.ToString(),
        };

        const string TelemetryEventName = "A4R.Feedback";

        _telemetryService.TrackEvent(feedbackTelemetry, TelemetryEventName);
    }
}
