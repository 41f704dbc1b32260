/*
 * Contract for asynchronous handlers of a single recovery message, given the recovery summary, the
 * loaded content file string, the collected runtime data, and a communication channel for replies.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers
{
    internal interface IMessageHandler
    {
        Task Handle(RecoverySummaryCollection summary, string loadedContentFile,
            ActivityRuntimeCollectedData collectedData, IBaseMessage message, ICommunication communication);
    }
}
