using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Declares nothing itself; everything comes from the extractor for its request type.
/// </summary>
internal interface IPdfExtractorService : IExtractor<PdfExtractSchemaRequest>
{
}
