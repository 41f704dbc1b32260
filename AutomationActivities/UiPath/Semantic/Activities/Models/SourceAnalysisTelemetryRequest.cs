/*
 * Adds classification, user classification and lazy schema durations to the shared fields, and
 * counts them in both sums.
 */
namespace UiPath.Semantic.Activities.Models;

internal record SourceAnalysisTelemetryRequest : AnalysisTelemetryRequest
{
    public double UserClassificationTime { get; init; }
    public double LazySchemaCompletionTime { get; init; }
    public double ClassificationCompletionTime { get; init; }

    public override double AnalysisTime
        => IndicateElementCompletionTime
            + ClassificationCompletionTime
            + WaitedForDetectionsTime
            + UserClassificationTime
            + LazySchemaCompletionTime;

    /// <summary>
    /// Same sum as AnalysisTime, except DetectionCompletionTime replaces WaitedForDetectionsTime.
    /// For example, indicate 1, classification 2, wait 3, detection 5, user 0 and schema 1 give an
    /// analysis time of 7 and a total of 9.
    /// </summary>
    public override double TotalTime
        => IndicateElementCompletionTime
            + ClassificationCompletionTime
            + DetectionCompletionTime
            + UserClassificationTime
            + LazySchemaCompletionTime;
}
