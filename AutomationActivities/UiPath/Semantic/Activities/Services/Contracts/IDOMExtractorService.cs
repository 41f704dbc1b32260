/*
 * Extends the ExtractDOMRequest extractor with a schema overload that also takes DOMSettings.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractorService : IExtractor<ExtractDOMRequest>
{
    Task<Schema> GetSchemaAsync(ExtractDOMRequest request, DOMSettings settings, CancellationToken token);
}
