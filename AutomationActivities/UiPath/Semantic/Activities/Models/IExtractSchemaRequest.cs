namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Marks the requests that an extractor reads a schema from.
/// </summary>
internal interface IExtractSchemaRequest
{
}
