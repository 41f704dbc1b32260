
namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Adds no members; this only gives the custom extractor contract a type of its own.
/// </summary>
internal interface IDocumentUnderstandingAiFabricCustomExtractorService : IDocumentUnderstandingCustomExtractorService
{
}
