namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// What the schema matching server answers: each prediction a source key, a target key and the
/// score of their match.
/// </summary>
internal class SchemaMatchingPrediction
{
    public object[][] RawPredictions { get; init; }
}
