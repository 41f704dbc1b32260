namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks for the schema kept in the history for what was indicated.
/// </summary>
internal record HistoryExtractorSchemaRequest : IExtractSchemaRequest
{
    public IndicateElementData IndicateData { get; init; }
}
