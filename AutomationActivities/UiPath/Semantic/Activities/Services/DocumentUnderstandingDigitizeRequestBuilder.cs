/*
 * Builds the HTTP POST that uploads a file for a Document Understanding digitize call. A PDF path
 * is uploaded as-is from disk; for anything else the indicated-data service produces images and
 * the first one is uploaded as PNG. Either branch can add a megapixels header, and
 * AddSharedHeaders then adds consumption headers from the current operation context and, when
 * present, a page range.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;


namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentUnderstandingDigitizeRequestBuilder : IDocumentUnderstandingDigitizeRequestBuilder
    {
        private readonly IIndicatedDataService _indicatedDataService;
        private readonly IOperationContextService _contextService;

        public DocumentUnderstandingDigitizeRequestBuilder(IIndicatedDataService indicatedDataService, IOperationContextService contextService)
        {
            _indicatedDataService = indicatedDataService;
            _contextService = contextService;
        }

        public async Task<HttpRequestMessage> CreateMessageAsync(DocumentUnderstandingDigitizeCreateMessageRequest createMessageRequest, CancellationToken token)
        {

            HttpRequestMessage request;
            // A null FilePath counts as not a PDF and goes to the image branch.
            if (createMessageRequest.Data.FilePath?.IsPdfFile() == true)
            {
                request = HttpRequest.CreatePostFile(
                    new MemoryStream(File.ReadAllBytes(createMessageRequest.Data.FilePath)),
                    createMessageRequest.Url,
                    "application/octet-stream",
                    "file",
                    "file.pdf");
                if (createMessageRequest.IsMegapixelsHeaderRequired)
                    request.Headers.AddMegapixels(1);
            }
            else
            {
                var images = await _indicatedDataService.GetImagesAsync(createMessageRequest.Data, token);

                // When no images can be produced, no message is built and the caller gets null.
                if (images == null)
                    return null;

                request = HttpRequest.CreatePostFile(
                    new MemoryStream(Convert.FromBase64String(images.First().Base64)),
                    createMessageRequest.Url,
                    "image/png",
                    "file",
                    "file.png");
                if (createMessageRequest.IsMegapixelsHeaderRequired)
                    request.Headers.AddMegapixels(images.Sum(p => p.Size.GetMegapixelsAsDouble()));
            }

            AddSharedHeaders(request, createMessageRequest.Data.FilePageRange);

            return request;
        }

        private void AddSharedHeaders(HttpRequestMessage request, FilePageRange pageRange)
        {
            // The context is read when each message is built, so the headers reflect the operation
            // current at that time.
            var context = _contextService.GetCurrentContext();
            request.Headers.Add("X-UiPath-Internal-ConsumptionSourceType", context.Consumer);
            request.Headers.Add("X-UiPath-Internal-ConsumptionSource", context.OperationId);
            if (pageRange != null)
                request.Headers.AddDuPageRange(GetDUPageRange(pageRange));
        }

        /// <summary>
        /// FilePageRange is zero-based and the header is one-based: StartPage 0 and EndPage 2 give
        /// "1-3"; when EndPage is not above StartPage only the start is sent, so 4 and 4 give "5".
        /// </summary>
        private static string GetDUPageRange(FilePageRange pageRange)
        {
            return pageRange.StartPage < pageRange.EndPage
                ? $"{pageRange.StartPage + 1}-{pageRange.EndPage + 1}"
                : $"{pageRange.StartPage + 1}";
        }
    }
}
