using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

/// <summary>
/// Extracts a schema from any indicated data (a file, an image, OCR or plain text); plain text is
/// also read at once, with no call to the server.
/// </summary>
internal interface IUniversalExtractorService : IExtractor<UniversalExtractorRequest>
{
    Schema GetSchema(UniversalExtractorRequest request);
}
