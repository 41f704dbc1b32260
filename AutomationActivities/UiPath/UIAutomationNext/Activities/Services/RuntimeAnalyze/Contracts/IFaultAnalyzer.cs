/*
 * Contract for analyzing a failed target search into analysis information, and for turning a set
 * of detections plus the initial exception into one UiAutomationException.
 */
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Exceptions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    internal interface IFaultAnalyzer
    {
        Task<AnalysisInformation> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token);
        UiAutomationException GenerateExceptionFromDetection(IEnumerable<DetectionBase> detectionBase, Exception initialException, CancellationToken token);
    }
}
