/*
 * Supplies PDF schemas to the shared extractor base by forwarding each request and its
 * cancellation token to the injected PDF service, returning that service's schema unchanged.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class PdfExtractorService : BaseExtractor<PdfExtractSchemaRequest>, IPdfExtractorService
{
    private readonly IPdfService _pdfService;

    public PdfExtractorService(IPdfService pdfService)
    {
        _pdfService = pdfService;
    }
    
    protected override async Task<Schema> GetSchemaInternalAsync(PdfExtractSchemaRequest request, CancellationToken token)
    {
        return await _pdfService.GetSchemaAsync(request, token);
    }
}
