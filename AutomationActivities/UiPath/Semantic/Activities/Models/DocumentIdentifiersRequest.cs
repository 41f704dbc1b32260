namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The schema whose documents are to be named, and whether it must be detected again in full first.
/// </summary>
internal class DocumentIdentifiersRequest
{
    public Schema Schema { get; init; }

    public bool IsFullExtractionRequired { get; init; }
}
