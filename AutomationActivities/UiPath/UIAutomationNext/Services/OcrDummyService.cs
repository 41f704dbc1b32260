/*
 * OCR service that does no recognition: ScrapeAsync finishes at once with a null result and
 * ignores both image and token. The class is excluded from code coverage.
 */
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
class OcrDummyService : IOcrService
{
    /// <summary>
    /// Callers of this implementation receive a null ScrapeResultModel from every call.
    /// </summary>
    public Task<ScrapeResultModel> ScrapeAsync(Image image, CancellationToken token)
        => Task.FromResult<ScrapeResultModel>(null);
}
