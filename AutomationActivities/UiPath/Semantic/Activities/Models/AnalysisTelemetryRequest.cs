/*
 * Holds the element, detection and timing fields shared by source and destination analysis
 * telemetry. Each subclass decides which of these stored durations add up to its AnalysisTime and
 * TotalTime.
 */
using UiPath.UIAutomationNext.Enums;
namespace UiPath.Semantic.Activities.Models;

internal abstract record AnalysisTelemetryRequest
{
    public bool IsBackground { get; init; }

    public IndicateElementData IndicateElementData { get; init; }

    public DetectionTypeData DetectionTypeData { get; init; }

    public int NumberOfElements { get; init; }

    public double IndicateElementCompletionTime { get; init; }

    public double DetectionCompletionTime { get; init; }

    public double WaitedForDetectionsTime { get; init; }

    public abstract double AnalysisTime { get; }

    public abstract double TotalTime { get; }
}
