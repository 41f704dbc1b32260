using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks for the schema of the Word document that the node shows.
/// </summary>
internal record WordExtractSchemaRequest : IExtractSchemaRequest
{
    public IUiNodeX Node { get; init; }
}
