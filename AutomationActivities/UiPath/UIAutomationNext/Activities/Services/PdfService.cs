using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BitMiracle.Docotic.Pdf;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services
{
    /// <summary>
    /// Reads, fills and renders PDF files with the PDF library. Every document is opened through
    /// the library's licence check.
    /// </summary>
    internal class PdfService : IPdfService
    {
        private readonly ITextItemMatchingService _textItemMatchingService;
        private readonly IProcessService _processService;
        private readonly IFileSystemService _fileSystemService;
        private readonly IExternalPackagesService _externalPackagesService;
        private readonly IImageService _imageService;
        private readonly IPersistenceService _persistenceService;
        private readonly IConfigService _configService;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly ITaggedLogger _logger;

        public PdfService(
            ITextItemMatchingService textItemMatchingService,
            IProcessService processService,
            IFileSystemService fileSystemService,
            IExternalPackagesService externalPackagesService,
            IImageService imageService,
            IPersistenceService persistenceService,
            IConfigService configService,
            ITaggedLoggerFactory loggerFactory,
            IHttpClientFactory httpClientFactory,
            ISemanticTelemetryService telemetryService)
        {
            _textItemMatchingService = textItemMatchingService;
            _processService = processService;
            _fileSystemService = fileSystemService;
            _externalPackagesService = externalPackagesService;
            _imageService = imageService;
            _persistenceService = persistenceService;
            _configService = configService;
            _httpClientFactory = httpClientFactory;
            _telemetryService = telemetryService;
            // TryCreate may leave the logger null, which is why every log call is
            // null-conditional.
            loggerFactory.TryCreate(nameof(PdfService), out _logger);
        }

        /// <summary>
        /// Every read runs the licence initialisation again.
        /// </summary>
        public bool IsEnabled => PdfServiceLibrary.IsEnabled;

        /// <summary>
        /// The form fields of the document, each under its name with its value.
        /// </summary>
        public Task<Schema> GetSchemaAsync(PdfExtractSchemaRequest request, CancellationToken token)
        {
            using var document = Open(request.FilePath);
            var elements = document.GetControls().Select(c => new SchemaElement(c.Name) { Value = c.Value });

            return Task.FromResult(new Schema(DetectionType.Pdf, elements)
            {
                DetectionData = new PdfDetectionData { PdfFilePath = request.FilePath }
            });
        }

        /// <summary>
        /// Writes each mapped source value into the form field of the target element's name, and
        /// saves the document.
        /// </summary>
        public Task<FillPdfSummary> FillPdfAsync(SchemaMatching matching, CancellationToken token)
        {
            var filePath = (matching.TargetSchema.DetectionData as PdfDetectionData)?.PdfFilePath;
            var errors = new Dictionary<string, string>();
            var filled = 0;

            using (var document = Open(filePath))
            {
                // Field names match regardless of case. Two fields whose names differ only by case
                // make ToDictionary throw, and nothing is filled.
                var controls = document.GetControls().ToDictionary(c => c.Name, StringComparer.OrdinalIgnoreCase);
                // Mappings missing a source or target are neither filled nor reported as errors.
                foreach (var mapping in matching.Mappings.Where(m => m.SourceElement != null && m.TargetElement != null))
                {
                    var key = mapping.TargetElement.Key;
                    if (!controls.TryGetValue(key, out var control))
                    {
                        // A key mapped twice keeps a single error entry.
                        errors[key] = "No form field of this name";
                        continue;
                    }

                    control.Value = mapping.SourceElement.Value;
                    filled++;
                }

                // Saved back to the same path even when no field was filled.
                document.Save(filePath);
            }

            return Task.FromResult(new FillPdfSummary { FilledCount = filled, ErrorMessages = errors });
        }

        public Task<DocumentText> GetDocumentTextAsync(string pdfFilePath, int startPageIndex, int count, CancellationToken token)
        {
            using var document = Open(pdfFilePath);
            var text = string.Join(Environment.NewLine, GetPages(document, startPageIndex, count).Select(p => p.GetText()));

            // Whitespace-only text, including text from an empty page range, gives a null result
            // rather than an empty DocumentText.
            return Task.FromResult(string.IsNullOrWhiteSpace(text) ? null : new DocumentText(text));
        }

        public Task<int> GetPdfPageCountAsync(string pdfFilePath)
        {
            using var document = Open(pdfFilePath);
            return Task.FromResult(document.PageCount);
        }

        /// <summary>
        /// The pages in range as a document of their own.
        /// </summary>
        public Task<PdfInfo> GetPdfBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token)
        {
            using var document = Open(pdfFilePath);
            // Materialised once so that SavePages, PageCount and PageSizes all use the same set of
            // pages.
            var pages = GetPages(document, startPageIndex, count).ToArray();
            using var stream = new MemoryStream();
            document.SavePages(stream, pages);

            return Task.FromResult(new PdfInfo
            {
                Base64 = Convert.ToBase64String(stream.ToArray()),
                PageCount = pages.Length,
                PageSizes = pages.Select(p => GetSize(p, scaleFactor)).ToArray()
            });
        }

        public Task<PdfPageInfo[]> GetPagesAsBase64Async(string pdfFilePath, int startPageIndex, int count, double scaleFactor, CancellationToken token)
        {
            using var document = Open(pdfFilePath);
            // PageIdx counts from the start index. With startPageIndex 3, the first page returned
            // is 3 and the next is 4.
            var pages = GetPages(document, startPageIndex, count).Select((page, i) =>
            {
                using var stream = new MemoryStream();
                page.SaveImage(stream, scaleFactor);
                return new PdfPageInfo
                {
                    ImageBase64 = Convert.ToBase64String(stream.ToArray()),
                    Size = GetSize(page, scaleFactor),
                    PageIdx = startPageIndex + i,
                    ScaleFactor = scaleFactor
                };
            });

            // Select is lazy, so ToArray has to run here, before the document is disposed at the
            // end of the method.
            return Task.FromResult(pages.ToArray());
        }

        public Task<IEnumerable<PdfViewerInfo>> GetViewerInfos(IEnumerable<string> pdfFilePaths, CancellationToken token)
        {
            // ToArray opens and closes each file in turn, before returning. One unreadable file
            // fails the whole call.
            var infos = pdfFilePaths.Select(path =>
            {
                using var document = Open(path);
                return new PdfViewerInfo
                {
                    Title = document.Title,
                    IsTitleUsed = !string.IsNullOrWhiteSpace(document.Title),
                    FilePath = path,
                    FileName = Path.GetFileName(path),
                    IsSecure = document.IsEncrypted
                };
            }).ToArray();

            return Task.FromResult<IEnumerable<PdfViewerInfo>>(infos);
        }

        /// <summary>
        /// Downloads the file to a local temporary file, whose path is returned.
        /// </summary>
        public async Task<string> DownloadPdfAsync(string url, CancellationToken token)
        {
            using var client = new HttpClient();
            using var response = await client.GetAsync(url, token);
            // Throws on a non-success status before any file is created.
            response.EnsureSuccessStatusCode();

            // The "N" format gives 32 hex digits without hyphens, so each download gets a new
            // name. The caller owns the file and deletes it.
            var filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // The block closes the file before its path is returned, so the caller can open it.
            using (var file = File.Create(filePath))
            {
                await response.Content.CopyToAsync(file);
            }

            _logger?.Debug?.Write($"Downloaded {url} to {filePath}");
            return filePath;
        }

        private static PdfDocument Open(string filePath)
        {
            Licensing.Docotic.Init();
            return new PdfDocument(filePath);
        }

        /// <summary>
        /// A count of 0 or less means all pages from the start index. With 10 pages, start 2 and
        /// count 0, pages 2 to 9 are returned. A start past the end gives no pages.
        /// </summary>
        private static IEnumerable<PdfPage> GetPages(PdfDocument document, int startPageIndex, int count) =>
            document.Pages.Skip(startPageIndex).Take(count > 0 ? count : document.PageCount);

        /// <summary>
        /// Truncates toward zero. A width of 612 at scale 1.5 gives 918, and 612 at 0.333 gives
        /// 203.
        /// </summary>
        private static Size GetSize(PdfPage page, double scaleFactor) =>
            new Size((int)(page.Width * scaleFactor), (int)(page.Height * scaleFactor));
    }
}
