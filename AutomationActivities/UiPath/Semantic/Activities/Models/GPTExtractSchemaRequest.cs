namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks the language model for the schema of the text of what was indicated.
/// </summary>
internal record GPTExtractSchemaRequest : IExtractSchemaRequest
{
    public IndicateElementData Data { get; init; }
}
