using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// Asks for the schema of the PowerPoint document that the node shows.
/// </summary>
internal record PowerPointExtractSchemaRequest : IExtractSchemaRequest
{
    public IUiNodeX Node { get; init; }
}
