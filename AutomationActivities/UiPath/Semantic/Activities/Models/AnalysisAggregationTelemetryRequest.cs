/*
 * Packs one analysis run's overall time and two flags together with separate source and
 * destination timing records into a single telemetry payload.
 */
namespace UiPath.Semantic.Activities.Models;

internal record AnalysisAggregationTelemetryRequest
{
    public double AnalysisTime { get; init; }

    public bool IsAutoHideRibbonEnabled { get; init; }

    public bool IsMapperEnforced { get; init; }

    public SourceAnalysisTelemetryRequest SourceAnalysisTelemetryRequest { get; init; }

    public DestinationAnalysisTelemetryRequest DestinationAnalysisTelemetryRequest { get; init; }
}
