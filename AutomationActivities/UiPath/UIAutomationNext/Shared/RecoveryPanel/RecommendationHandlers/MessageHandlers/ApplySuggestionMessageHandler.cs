/*
 * Handles an ApplySuggestion message from the recovery panel. It finds the analysis and the
 * activity's model item from the collected runtime data, passes a RecommendationHandleRequest to
 * the handler collection and sends an ApplySuggestionResponse back. It takes only the first
 * suggestion in the message. A missing suggestion, analysis or model item yields a response with
 * Applied false. Telemetry is sent after the handler call, whether it returns or throws.
 */
using System.Linq;
using System.Threading.Tasks;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.Telemetry;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers
{
    internal class ApplySuggestionMessageHandler : IMessageHandler
    {
        private readonly IWorkflowService _workflowService;
        private readonly IUIATelemetryService _telemetryService;
        private readonly IRecommendationHandlerCollection _recommendationHandlers;
        private readonly ITaggedLogger _logger;

        public ApplySuggestionMessageHandler(
            ITaggedLoggerFactory taggedLoggerFactory,
            IRecommendationHandlerCollection recommendationHandlers,
            IWorkflowService workflowService,
            IUIATelemetryService telemetryService)
        {
            _workflowService = workflowService;
            _telemetryService = telemetryService;
            _recommendationHandlers = recommendationHandlers;
            _logger = taggedLoggerFactory.Create<ApplySuggestionMessageHandler>();
        }

        public async Task Handle(
            RecoverySummaryCollection summary,
            string loadedContentFile,
            ActivityRuntimeCollectedData collectedData,
            IBaseMessage message,
            ICommunication communication)
        {
            // An invalid payload is only logged, and no response is sent back.
            if ((message as ApplySuggestion) is not { } typedMessage)
            {
                _logger.Error?.Write("Message payload is invalid");
                return;
            }

            var suggestion = typedMessage.Suggestions?.FirstOrDefault();
            if (suggestion is null)
            {
                _logger.Error?.Write("No suggestions found");
                // Request is null here, because no suggestion exists to echo back.
                communication.Send(new ApplySuggestionResponse
                {
                    new()
                    {
                        Applied = false,
                        Request = suggestion
                    }
                });
                return;
            }

            if (collectedData == null || communication == null)
            {
                _logger.Error?.Write("Communication channel or collected data is invalid");
                communication?.Send(new ApplySuggestionResponse
                {
                    new()
                    {
                        Applied = false,
                        Request = suggestion
                    }
                });
                return;
            }

            // The analysis result and the analysis information are both looked up by the ids the
            // suggestion carries, and both must be found.
            var analysisResult =
                collectedData.GetAnalysisResult(suggestion.AnalysisResultId);

            var analysisInformation = collectedData.GetAnalysisInformation(suggestion.AnalysisResultId,
                suggestion.AnalysisInformationId);

            if (analysisResult is null || analysisInformation is null)
            {
                _logger.Error?.Write($"Analysis information not found. {suggestion.AnalysisInformationId}");
                communication.Send(new ApplySuggestionResponse
                {
                    new()
                    {
                        Applied = false,
                        Request = suggestion
                    }
                });
                return;
            }

            // Same workflow file and activity reference that AlternativeTargetSetHandler later
            // uses to highlight the activity.
            var (filePath, activityRef) = collectedData.GetWorkflowNameAndActivityRef();
            var modelItem = await _workflowService.GetModelItemAsync(filePath, activityRef);

            if (modelItem is null)
            {
                _logger.Error?.Write("Activity model item could not be retrieved.");
                communication.Send(new ApplySuggestionResponse
                {
                    new()
                    {
                        Applied = false,
                        Request = suggestion
                    }
                });
                return;
            }

            // Stays null if the handler throws, which telemetry then records as Success false.
            RecommendationApplyResult result = null;
            try
            {
                // Detection may be null when no detection matches the id; the request still goes
                // to the handlers, with DetectionId set as well.
                var detection = analysisInformation.Detections.FirstOrDefault(d => d.Id == suggestion.DetectionId);
                result = await _recommendationHandlers.Handle(new RecommendationHandleRequest
                {
                    AnalysisResult = analysisResult,
                    AnalysisInformation = analysisInformation,
                    CollectedData = collectedData,
                    Detection = detection,
                    DetectionId = suggestion.DetectionId,
                    ModelItem = modelItem
                });

                // Canceled and failed results are both logged as a warning, with the result's
                // message.
                if (result?.Success != true)
                {
                    _logger.Warning?.Write($"Apply suggestion failed: {result?.Message}");
                }
            }
            finally
            {
                // Runs in finally so telemetry is recorded even when handling throws; the
                // exception then propagates and no response is sent.
                SendTelemetry(collectedData, suggestion, result);
            }
            communication.Send(new ApplySuggestionResponse
            {
                new()
                {
                    // Nullable: a null result gives a null Applied rather than false.
                    Applied = result?.Success,
                    Request = suggestion
                }
            });
        }

        private void SendTelemetry(
            ActivityRuntimeCollectedData collectedData,
            Suggestion suggestion,
            RecommendationApplyResult applyResult)
        {
            var telemetry = new AppliedRecoverySuggestionTelemetry
            {
                CollectedDataId = collectedData.Id,
                ActivityType = collectedData.RuntimeInfo?.ActivityTypeName,
                DetectionId = suggestion.DetectionId,
                StrategyId = suggestion.AnalysisInformationId,
                SuggestedFix = true,
                Success = applyResult?.Success ?? false,
                FailedTargetGuid = collectedData.FailedTarget?.Guid.ToString()
            };
            // The exception block is attached only when the result has a non-blank message, such
            // as "Target activity is not valid".
            if (!string.IsNullOrWhiteSpace(applyResult?.Message))
            {
                telemetry.Exception = new TelemetryException
                {
                    Message = applyResult.Message
                };
            }

            // Every applied suggestion is logged under this one event name, with the fields above.
            _telemetryService.TrackEvent(telemetry, "A4R.AppliedActivityRecovery");
        }
    }
}
