/*
 * Stands in for the PDF service when PDF support is off: IsEnabled reports false and every
 * operation returns an already completed task holding the result type's default value. Callers
 * that check IsEnabled can skip PDF features, and calls made anyway neither throw nor do any work.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class PdfServiceNoImpl : IPdfService
    {
        /// <summary>
        /// False tells callers that results from this instance carry no data.
        /// </summary>
        public bool IsEnabled => false;


        public Task<Models.Schema> GetSchemaAsync(PdfExtractSchemaRequest request, CancellationToken token)
        {
            return Task.FromResult<Models.Schema>(default);
        }

        public Task<FillPdfSummary> FillPdfAsync(SchemaMatching matching, CancellationToken token)
        {
            return Task.FromResult<FillPdfSummary>(default);
        }

        public Task<DocumentText> GetDocumentTextAsync(string pdfFilePath, int startPageIndex, int count, CancellationToken token)
        {
            return Task.FromResult<DocumentText>(default);
        }

        public Task<int> GetPdfPageCountAsync(string pdfFilePath)
        {
            // A count of zero means any loop over pages runs no iterations.
            return Task.FromResult(0);
        }

        public Task<PdfInfo> GetPdfBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token)
        {
            return Task.FromResult<PdfInfo>(default);
        }

        public Task<PdfPageInfo[]> GetPagesAsBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token)
        {
            return Task.FromResult<PdfPageInfo[]>(default);
        }

        public Task<IEnumerable<PdfViewerInfo>> GetViewerInfos(IEnumerable<string> pdfFilePaths, CancellationToken token)
        {
            // The returned sequence is null rather than empty.
            return Task.FromResult<IEnumerable<PdfViewerInfo>>(default);
        }

        public Task<string> DownloadPdfAsync(string url, CancellationToken token)
        {
            // No download happens; the returned path is null.
            return Task.FromResult<string>(default);
        }
    }
}
