using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Binds the shared extraction logic to custom extractor requests and adds no members.
/// </summary>
internal abstract class DocumentUnderstandingCustomExtractorBase : DocumentUnderstandingExtractorBase<DocumentUnderstandingCustomExtractorRequest>, IDocumentUnderstandingCustomExtractorService
{
}
