/*
 * AnalysisTime adds indication time to the detection wait. TotalTime uses the full detection
 * completion time in place of the wait.
 */
namespace UiPath.Semantic.Activities.Models;

internal record DestinationAnalysisTelemetryRequest : AnalysisTelemetryRequest
{
    public override double AnalysisTime => IndicateElementCompletionTime + WaitedForDetectionsTime;

    public override double TotalTime => IndicateElementCompletionTime + DetectionCompletionTime;
}
