/*
 * Turns an indicated UI target into images, text or PDF content. Text comes from a fallback chain.
 * It first uses text already on the data. When the node has no clipping region it then tries PDF
 * text, OCR of PDF pages, a text file, the Outlook reading pane and browser inner text. Last, it
 * runs OCR on an image file or the captured screenshot. Images come from PDF pages or an image
 * file when unclipped, otherwise from the stored screenshot. Page ranges come from FilePageRange,
 * defaulting to page 0 and the configured page cap, while RefreshImageAsync re-captures the
 * screenshot into the data in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services
{
    internal class IndicatedDataService : IIndicatedDataService
    {
        private readonly IPdfService _pdfService;
        private readonly IImageService _imageService;
        private readonly IComputerVisionService _computerVisionService;
        private readonly IFileSystemService _fileSystemService;
        private readonly IScreenshotService _screenshotService;
        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IOffice365Service _office365Service;
        private readonly IConfigService _configService;
        private readonly ISemanticTelemetryService _telemetryService;
        /// <summary>
        /// Page cap used when the data has no FilePageRange; it is read from config once in the
        /// constructor, so later config changes do not reach this instance.
        /// </summary>
        private readonly int _maxPages;

        public IndicatedDataService(IPdfService pdfService,
                                    IImageService imageService,
                                    IComputerVisionService computerVisionService,
                                    IFileSystemService fileSystemService,
                                    IScreenshotService screenshotService,
                                    IConfigService configService,
                                    IDriverService driverService,
                                    IDriverAsyncService driverAsyncService,
                                    IOffice365Service office365Service,
                                    ISemanticTelemetryService telemetryService)
        {
            _pdfService = pdfService;
            _imageService = imageService;
            _computerVisionService = computerVisionService;
            _fileSystemService = fileSystemService;
            _screenshotService = screenshotService;
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _office365Service = office365Service;
            _configService = configService;
            _telemetryService = telemetryService;
            _maxPages = configService.Get().Settings.PdfMaxPages;
        }

        public Task<ImageInfo[]> GetImagesAsync(IIndicatedData data, CancellationToken token)
        {
            // Returns every page in the range, using the full-size screenshot when falling back to
            // it.
            return GetImagesInternalAsync(data, GetStartPageIndex(data), GetMaxPages(data), false, token);
        }

        public Task<ImageInfo[]> GetFirstImageAsync(IIndicatedData data, bool useScaled, CancellationToken token)
        {
            // Limits the result to one image; useScaled selects the scaled screenshot, but only on
            // the screenshot fallback, not for PDF or image files.
            return GetImagesInternalAsync(data, GetStartPageIndex(data), 1, useScaled, token);
        }

        /// <summary>
        /// Returns the first non-empty text found along the chain, or null when nothing yields text
        /// or when cancellation is seen during PDF handling.
        /// </summary>
        public async Task<DocumentText> GetTextAsync(IIndicatedData data, bool useOCR, CancellationToken token)
        {
            if (!string.IsNullOrWhiteSpace(data.Text))
                return new DocumentText(data.Text);

            string filePath = data.FilePath;

            // File, mail and browser sources are only tried for an unclipped node; a clipped node
            // goes straight to OCR of its image.
            if (_driverService.GetClippingRegion(data.Node).IsNullOrEmpty())
            {
                if (filePath.IsPdfFile())
                {
                    var startPageIndex = GetStartPageIndex(data);
                    var maxPages = GetMaxPages(data);
                    // The PDF's embedded text layer is tried before rendering pages for OCR.
                    DocumentText documentText = await _pdfService.GetDocumentTextAsync(filePath, startPageIndex, maxPages, token);
                    if (!string.IsNullOrWhiteSpace(documentText?.Text))
                        return documentText;
                    if (token.IsCancellationRequested)
                        return null;
                    // With OCR off, a PDF without a text layer returns null here and skips the
                    // text-file, Outlook and browser sources below.
                    if (!useOCR)
                        return null;

                    PdfPageInfo[] pages = await _pdfService.GetPagesAsBase64Async(filePath, startPageIndex, maxPages, 2, token);
                    if (token.IsCancellationRequested)
                        return null;
                    // If rendering or OCR produces nothing, control falls through to the
                    // text-file, Outlook and browser checks.
                    if (pages != null && pages.Length > 0)
                    {
                        DocumentText ocrText = await GetOCRAsync(pages.Select(p => p.ImageBase64), token);
                        if (ocrText != null)
                            return ocrText;
                    }
                }
                // A failed read is not an error; the chain simply continues.
                if (filePath.IsTextFile() && _fileSystemService.TryReadAllText(filePath, out var text))
                    return new DocumentText(text);

                if(await _office365Service.IsOutlookMailAsync(data.Node, data.Application, data.Url, token))
                {
                    var readingPaneText = await _office365Service.GetReadingPaneAsync(data, token);
                    if (readingPaneText is not null)
                        return new DocumentText(readingPaneText);
                }

                // Browser inner text is only read for browser targets and only when the
                // EnableWebInnerText setting is on.
                bool getWebInnerText = data.BrowserType != NBrowserType.None &&
                                       _configService.Get().Settings.EnableWebInnerText;

                try
                {
                    string innerText = getWebInnerText ? await _driverAsyncService.GetBrowserInnerTextAsync(data.Node, token) : default;
                    if (getWebInnerText && !innerText.IsNullOrEmpty())
                        return new DocumentText(innerText);
                }
                catch (Exception ex)
                {
                    // Failures reading browser text are reported to telemetry and swallowed, so
                    // the chain still reaches OCR.
                    await _telemetryService.SendExceptionAsync(ex);
                }
            }

            // If no OCR, return now
            if (!useOCR)
                return null;

            // An image file on disk takes precedence over the captured screenshot; if loading it
            // fails, the screenshot is used instead.
            string imageBase64 = data.ImageBase64;
            if (filePath.IsImageFile() && _imageService.TryLoadImage(filePath, out string loadedImageBase64, out _))
                imageBase64 = loadedImageBase64;

            if (!string.IsNullOrWhiteSpace(imageBase64))
            {
                DocumentText imageText = await GetOCRAsync(new string[] { imageBase64 }, token);
                if (imageText != null)
                    return imageText;
            }

            return null;
        }

        /// <summary>
        /// Screenshots the node and feeds it to GetTextAsync with OCR on; the wrapped data carries
        /// only the node, image and size, so Text and FilePath are not set on it.
        /// </summary>
        public async Task<DocumentText> GetTextByNodeAsync(IUiNodeX node, bool isBrowser, CancellationToken token)
        {
            if (node is null)
                return null;

            Image image = null;
            try
            {
                var request = new TakeScreenshotRequest
                {
                    Node = node,
                    IsBrowser = isBrowser
                };
                var screenshotResult = await _screenshotService.TakeScreenshotAsync(request);
                image = screenshotResult?.Image;
                if (image is null)
                    return null;

                var indicatedData = new IndicatedData
                {
                    Node = node,
                    ImageBase64 = image.ToBase64(),
                    ImageSize = screenshotResult.ScreenshotArea.Size
                };

                return await GetTextAsync(indicatedData, useOCR: true, token);
            }
            finally
            {
                // The image is disposed on every exit path, after its base64 copy has already been
                // handed to GetTextAsync.
                image?.Dispose();
            }
        }

        /// <summary>
        /// Returns null for non-PDF paths and for clipped nodes, the same clipping rule
        /// GetTextAsync applies before reading a PDF.
        /// </summary>
        public async Task<PdfInfo> GetPdfInfoAsync(IIndicatedData data, CancellationToken token)
        {
            if (!data.FilePath.IsPdfFile())
                return null;

            if (!_driverService.GetClippingRegion(data.Node).IsNullOrEmpty())
                return null;

            var startPageIndex = GetStartPageIndex(data);
            var maxPages = GetMaxPages(data);
            var pdfInfo = await _pdfService.GetPdfBase64Async(data.FilePath, startPageIndex, maxPages, 2, token);

            return pdfInfo;
        }

        /// <summary>
        /// Updates data.ImageArea and data.ImageBase64 in place and returns true; on a null or
        /// invalid node, cancellation or an empty capture it returns false and leaves data
        /// unchanged.
        /// </summary>
        public async Task<bool> RefreshImageAsync(IndicateElementData data, CancellationToken token)
        {
            ITakeScreenshotResult screenshotResult = null;
            try
            {
                // Üres vagy nem létező ablak esetén kilépés
                if (data?.Node == null || !_driverService.IsValid(data.Node))
                    return false;

                // Ablak előrehozása és megjelenítése
                var node = data.Node;
                // Brings the application node into view, or the element node when there is no
                // application node, although the screenshot below is of the element node.
                await _driverService.BringIntoViewAsync(data.AppNode ?? data.Node, 0, token);
                if (token.IsCancellationRequested)
                    return false;

                // Képernyőfotó készítése az ablakról
                var request = new TakeScreenshotRequest
                {
                    Node = node,
                    IsBrowser = data.BrowserType != NBrowserType.None,
                    HideTopMostAppWindows = true,
                    DelayBefore = 50
                };
                screenshotResult = await _screenshotService.TakeScreenshotAsync(request);
                if (screenshotResult?.Image is null || token.IsCancellationRequested)
                    return false;

                data.ImageArea = screenshotResult.ScreenshotArea;
                data.ImageBase64 = screenshotResult.Image.ToBase64();

                return true;
            }
            finally
            {
                // The captured image is disposed on every path, since only its base64 form is kept
                // on data.
                screenshotResult?.Image?.Dispose();
            }
        }

        /// <summary>
        /// Sends all images in one OCR call; each page becomes lines via GetByLine and pages are
        /// joined with newlines, with null returned when the service returns null or the text is
        /// only whitespace.
        /// </summary>
        private async Task<DocumentText> GetOCRAsync(IEnumerable<string> imagesBase64, CancellationToken token)
        {
            var pages = await _computerVisionService.GetOCRAsync(imagesBase64.ToArray(), token);
            if (pages is null)
                return null;

            var text = string.Join(Environment.NewLine, pages.Select(GetByLine));

            return !string.IsNullOrWhiteSpace(text) ? new DocumentText(text) : null;
        }

        /// <summary>
        /// Returns null for null data or when no source yields an image.
        /// </summary>
        private async Task<ImageInfo[]> GetImagesInternalAsync(IIndicatedData data, int startPageIndex, int maxPages, bool useScaled, CancellationToken token)
        {
            if (data is null)
                return default;

            // A null node counts as unclipped, so file sources are still tried.
            var isClipped = !(data.Node is null ? Rectangle.Empty : _driverService.GetClippingRegion(data.Node)).IsNullOrEmpty();
            if (!isClipped)
            {
                var filePath = data.FilePath;
                if (filePath.IsPdfFile())
                {
                    // If rendering returns no pages, control falls through to the image-file check
                    // and then the screenshot.
                    var pages = await _pdfService.GetPagesAsBase64Async(filePath, startPageIndex, maxPages, 2, token);
                    if (pages != null && pages.Length > 0)
                        return pages.Select(p => new ImageInfo
                        {
                            Base64 = p.ImageBase64,
                            ScaleFactor = p.ScaleFactor,
                            Size = p.Size
                        }).ToArray();
                }
                if (filePath.IsImageFile() && _imageService.TryLoadImage(filePath, out string imageBase64, out Size imageSize))
                    return new[]
                    {
                        new ImageInfo
                        {
                            Base64 = imageBase64,
                            Size = imageSize
                        }
                    };
            }

            // Regular screenshot
            var screenshotBase64 = data.ImageBase64;
            var screenshotSize = data.ImageSize;
            if (useScaled && data.ImageScaledBase64 != null)
            {
                screenshotBase64 = data.ImageScaledBase64;
                // Converts the stored size for the scaled image, e.g. a 1000x600 ImageSize with
                // ImageScale 2 gives 500x300; the int casts truncate fractions.
                screenshotSize = new Size((int)(screenshotSize.Width / data.ImageScale), (int)(screenshotSize.Height / data.ImageScale));
            }

            if (!string.IsNullOrWhiteSpace(screenshotBase64))
                return new[]
                {
                    new ImageInfo
                    {
                        Base64 = screenshotBase64,
                        Size = screenshotSize
                    }
                };

            return null;
        }

        /// <summary>
        /// A single word is returned as is; with two or more, the first entry is skipped and the
        /// rest are grouped into rows by area, words joined by spaces and rows by newlines, e.g.
        /// entries [X, B, C] with B and C on one row give "B C".
        /// </summary>
        private static string GetByLine(IWordInfo[] pageWords)
        {
            if (pageWords is null || pageWords.Length == 0)
                return string.Empty;

            if (pageWords.Length == 1)
                return pageWords[0].Text;

            var words = pageWords.Skip(1);

            return string.Join(Environment.NewLine, words.GroupByRow(w => w.Area).Select(w => string.Join(" ", w.Item2.Select(i => i.Text))));
        }

        private static int GetStartPageIndex(IIndicatedData data)
        {
            // Starts at page index 0 when no range is set.
            return data.FilePageRange?.StartPage ?? 0;
        }

        private int GetMaxPages(IIndicatedData data)
        {
            // Uses the range's Count, or the configured cap when no range is set.
            return data.FilePageRange?.Count ?? _maxPages;
        }
    }
}
