/*
 * Builds an IndicateElementData record describing what the user picked, from a UI node, a file
 * path, plain text, or base64 content with a declared type. On the node path, SelectFromNodeAsync
 * checks the node, ProcessNodeAsync works out the browser, URL, specialized application and any
 * backing file, and GetDataAsync turns that ProcessedNodeData into the result with a detection
 * type and a screenshot. The backing file can be a PDF export of Word or PowerPoint, a file open
 * in a PDF viewer, or a local or downloaded PDF or image. On the file path, Word and PowerPoint
 * files are converted to PDF first, PDFs get their page count through LoadPdfFileDataAsync, and
 * text files are read into memory. Binary base64 types are written to a temp file and then take
 * the file path route.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.API.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Services;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities;

/// <summary>
/// Holds only readonly collaborators and one config value, so one instance carries no per-call
/// state between selections.
/// </summary>
internal class IndicateElementDataService : IIndicateElementDataService
{
    /// <summary>
    /// Temp file name templates for base64 content. Each ends in its type's extension, so the
    /// written file is classified by the same file-type checks as a file the user chose.
    /// </summary>
    private const string TempExcelFileNameFormat = "UiPath_ClipboardAI_Last_{0}.xlsx";
    private const string TempPdfFileNameFormat = "UiPath_ClipboardAI_Last_{0}.pdf";
    private const string TempDocFileNameFormat = "UiPath_ClipboardAI_Last_{0}.docx";
    private const string TempPptFileNameFormat = "UiPath_ClipboardAI_Last_{0}.ppt";
    private readonly IDriverAsyncService _driverService;
    private readonly IApplicationFilterService _applicationFilterService;
    private readonly IScreenshotService _screenshotService;
    private readonly IGoogleSheetsService _googleSheetsService;
    private readonly IExcelService _excelService;
    private readonly IWordService _wordService;
    private readonly IPowerPointService _powerPointService;
    private readonly IUrlFilterService _urlFilterService;
    private readonly IFileSystemService _fileSystemService;
    private readonly IPdfViewerService _pdfViewerService;
    private readonly IApplicationIconProvider _applicationIconProvider;
    private readonly IPdfService _pdfService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Largest number of PDF pages put into the page range for node selections. Read once from
    /// configuration in the constructor, so later config changes are not picked up by this
    /// instance.
    /// </summary>
    private readonly int _maxPages;

        public IndicateElementDataService(IDriverAsyncService driverService,
                                          IApplicationFilterService applicationFilterService,
                                          IScreenshotService screenshotService,
                                          IGoogleSheetsService googleSheetsService,
                                          IExcelService excelService,
                                          IWordService wordService,
                                          IPowerPointService powerPointService,
                                          IUrlFilterService urlFilterService,
                                          ITaggedLoggerFactory factory,
                                          IFileSystemService fileSystemService,
                                          IPdfViewerService pdfViewerService,
                                          IApplicationIconProvider applicationIconProvider,
                                          IConfigService configService,
                                          IPdfService pdfService)
    {
        _driverService = driverService;
        _applicationFilterService = applicationFilterService;
        _screenshotService = screenshotService;
        _googleSheetsService = googleSheetsService;
        _excelService = excelService;
        _wordService = wordService;
        _powerPointService = powerPointService;
        _urlFilterService = urlFilterService;
        _fileSystemService = fileSystemService;
        _pdfViewerService = pdfViewerService;
        _applicationIconProvider = applicationIconProvider;
        _pdfService = pdfService;

        _maxPages = configService.Get().Settings.PdfMaxPages;
        _logger = factory.Create<IndicateElementDataService>();
    }

    /// <summary>
    /// Packs the arguments into a request. The screenshot fields are left unset, so GetDataAsync
    /// takes its own screenshot unless the node is a text input.
    /// </summary>
    public Task<IndicateElementData> SelectFromNodeAsync(IUiNodeX node,IUiNodeX appNode, SingleInputType singleInputType, bool isRegionSelect, Operation operation, CancellationToken token)
    {
        var request = new SelectFromNodeRequest
        {
            Node = node, 
            AppNode = appNode,
            SingleInputType = singleInputType,
            IsRegionSelect = isRegionSelect,
            Operation = operation
        };
        return SelectFromNodeAsync(request, token);
    }

    public Task<IndicateElementData> SelectFromNodeAsync(SelectFromNodeRequest request, CancellationToken token)
    {
        // Runs all node work on the thread pool. The token passed to Task.Run only cancels the
        // task if it is already cancelled before the work starts; later cancellation depends on
        // the awaited services.
        return Task.Run(async () =>
        {
            // A null request or a node the driver reports as invalid yields null rather than an
            // exception, so callers must handle a null result.
            if (request == null || !(await _driverService.IsValidAsync(request.Node)))
                return null;
            // Can throw for Internet Explorer nodes, or for a region copy of Excel or Google
            // Sheets. Otherwise it yields the data GetDataAsync needs to choose the detection type
            // and screenshot target.
            var processed = await ProcessNodeAsync(request.Node, request.AppNode,request.SingleInputType, request.IsRegionSelect, request.Operation, token);
            return await GetDataAsync(new GetDataRequest
            {
                Processed = processed,
                ScreenshotArea = request.ScreenshotArea,
                ScreenshotBase64 = request.ScreenshotBase64,
                IsRegion = request.IsRegionSelect,
                EnableApplicationIconCollection = request.EnableApplicationIconCollection
            }, token);
        }, token);
    }

    /// <summary>
    /// Starts from UniversalExtractor and switches to Excel only for CSV or Excel files. PDF,
    /// image, Word and PowerPoint files all keep the universal extractor.
    /// </summary>
    public async Task<IndicateElementData> SelectFromFilePathAsync(string filePath, CancellationToken token)
    {
        var inferredDetectionType = DetectionType.UniversalExtractor;
        // The extension whitelist is checked before anything else, so an unknown type fails with a
        // SemaException that names its extension.
        if (!IsSupportedFile(filePath))
            throw new SemaException(string.Format(UiPath_UIAutomationNext.CopyFileExtensionNotSupported, Path.GetExtension(filePath)));

        var processed = new ProcessedNodeData
        {
            FilePath = filePath 
        };
        // Conversion replaces FilePath with the exported PDF path, while Title below still uses
        // the original file name.
        if (filePath.IsWordFile())
        {
            if (!IsWordEnabled())
                throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.Word));

            processed.FilePath = await _wordService.ExportToPdfAsync(filePath, token);
        }

        if (filePath.IsPowerPointFile())
        {
            if (!IsPowerPointEnabled())
                throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.PowerPoint));
            processed.FilePath = await _powerPointService.ExportToPdfAsync(filePath, token);
        }

        // Tests processed.FilePath, not the input path, so a Word or PowerPoint file whose export
        // is a PDF also gets its page data loaded here.
        if (processed.FilePath.IsPdfFile())
        {
            if (!IsPdfEnabled())
                throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.Pdf));

            // AppNode is null on this route, so LoadPdfFileDataAsync uses page index 0 and only
            // reads the page count.
            await LoadPdfFileDataAsync(processed, token);
        }

        string text = string.Empty;
        if (processed.FilePath.IsCsvFile() || processed.FilePath.IsExcelFile())
        {
            inferredDetectionType = DetectionType.Excel;
        }
        if (processed.FilePath.IsTextFile())
        {
            inferredDetectionType = DetectionType.UniversalExtractor;
            // A failed read is not an error; the result just carries empty text.
            if (!_fileSystemService.TryReadAllText(processed.FilePath, out text))
                text = string.Empty;
        }
        // The page range covers at most the first three pages. Example: 10 pages give 0..2, 2
        // pages give 0..1, and a non-PDF with count 0 gives 0..-1.
        return new IndicateElementData
        {
            Title = Path.GetFileName(filePath),
            FilePath = processed.FilePath,
            FilePageIndex = 0,
            FilePageMaxCount = processed.FilePageCount,
            FilePageRange = new FilePageRange(0, Math.Min(3, processed.FilePageCount) - 1),
            InferredDetectionType = inferredDetectionType,
            Text = text
        };
    }

    /// <summary>
    /// Completes synchronously; the text is wrapped as is for the universal extractor.
    /// </summary>
    public IndicateElementData SelectFromTextAsync(string text, CancellationToken token)
    {
        return new IndicateElementData
            {
                Text = text,
                InferredDetectionType = DetectionType.UniversalExtractor
            };
    }

    public Task<IndicateElementData> SelectFromBase64Async(string base64, FileType fileType, CancellationToken token)
    {
        // Dispatches on the declared fileType, not on the decoded content.
        switch (fileType)
        {
            case FileType.PlainText:
            case FileType.Html:
                // HTML is decoded and handled exactly like plain text.
                var text = base64.FromBase64WithEncoding();
                return Task.FromResult(SelectFromTextAsync(text, token));
            case FileType.Image:
                var area = Rectangle.Empty;
                // The image is decoded only to measure its size and is disposed straight away; the
                // original base64 string is kept as the image data.
                using (var image = base64.Base64ToImage())
                    area = new Rectangle(0, 0, image.Width, image.Height);
                return Task.FromResult(new IndicateElementData
                {
                    ImageBase64 = base64,
                    ImageArea = area,
                    InferredDetectionType = DetectionType.UniversalExtractor
                });
            // CSV stays in memory as base64, so no temp file or service check is involved.
            case FileType.Csv:
                return Task.FromResult(new IndicateElementData
                {
                    CsvBase64 = base64,
                    InferredDetectionType = DetectionType.Excel
                });
            case FileType.Excel:
                // Each binary type checks its service's IsEnabled flag before writing a temp file,
                // so a disabled feature leaves nothing on disk.
                if (!IsExcelEnabled())
                    throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.Excel));
                return SelectFromBase64FileInternalAsync(base64, TempExcelFileNameFormat, token);
            case FileType.Pdf:
                if (!IsPdfEnabled())
                    throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.Pdf));
                return SelectFromBase64FileInternalAsync(base64, TempPdfFileNameFormat, token);
            case FileType.Word:
                if (!IsWordEnabled())
                    throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.Word));
                return SelectFromBase64FileInternalAsync(base64, TempDocFileNameFormat, token);
            case FileType.PowerPoint:
                if (!IsPowerPointEnabled())
                    throw new NotSupportedException(string.Format(UiPath_UIAutomationNext.XFileTypeNotSupported, FileType.PowerPoint));
                return SelectFromBase64FileInternalAsync(base64, TempPptFileNameFormat, token);
            // Any other FileType value, such as a new enum member, throws NotImplementedException.
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Writes the decoded bytes to a temp file named from the template, then reuses the file path
    /// route. The file's extension decides its conversion and detection type.
    /// </summary>
    private async Task<IndicateElementData> SelectFromBase64FileInternalAsync(string base64, string tempFilePathFormat, CancellationToken token)
    {
        var filePath = _fileSystemService.GetTempFileName(tempFilePathFormat, true);
        _fileSystemService.TryWriteAllBytes(filePath, base64.Base64ToByteArray());
        return await SelectFromFilePathAsync(filePath, token);
    }

        /// <summary>
        /// Returns null when there is no processed data or node. Otherwise it gathers the app
        /// attributes, chooses a detection type, takes or reuses a screenshot and assembles the
        /// result.
        /// </summary>
        private async Task<IndicateElementData> GetDataAsync(GetDataRequest getDataRequest, CancellationToken token)
    {
        var processed = getDataRequest?.Processed;
        if (processed?.Node == null)
            return null;
        var isRegion = getDataRequest.IsRegion;
        // Region selections and text inputs keep the picked node. Otherwise the whole application
        // node is used, and that node is also what gets screenshotted.
        var node = isRegion || processed.IsTextBox ? processed.Node : processed.AppNode;
        var url = processed.Url;
        var isTextBox = processed.IsTextBox;
        var inferredDetectionType = DetectionType.None;
        var googleSheetsRange = string.Empty;
        SheetRangeAddress excelRangeAddress = null;
        // Starts as the backing file's name. For an exported Word or PowerPoint PDF it is replaced
        // by the window title when one exists.
        var friendlyName = string.IsNullOrEmpty(processed.FilePath) ? string.Empty : Path.GetFileName(processed.FilePath);
        var app = await _driverService.GetAttributeAsync<string>(processed.AppNode, UiNodeAttribute.Application);
        var title = await _driverService.GetAttributeAsync<string>(processed.AppNode, UiNodeAttribute.Title);

        // Detection is checked in order: enabled Excel, then enabled Word or PowerPoint, then
        // Google Sheets in a browser. Text inputs skip all three and keep None.
        var spApp = _applicationFilterService.GetSpecializedApp(processed.ProcessName);
        if (!isTextBox)
        {
            if (spApp == SpecializedApp.Excel && IsExcelEnabled())
            {
                inferredDetectionType = DetectionType.Excel;
                excelRangeAddress = _excelService.GetRangeAddress(processed.Node);
            }
            else if (CanExportToPdf(spApp))
            {
                // A PDF path here means ProcessNodeAsync exported the document for a Copy, so it
                // goes to the universal extractor. Otherwise the type names the Office application
                // itself.
                if (processed.FilePath.IsPdfFile())
                {
                    friendlyName = title ?? friendlyName;
                    inferredDetectionType = DetectionType.UniversalExtractor;
                }
                else
                {
                    inferredDetectionType = spApp == SpecializedApp.Word
                        ? DetectionType.Word
                        : DetectionType.PowerPoint;
                }
            }
            else if (processed.BrowserType != NBrowserType.None)
            {
                // An empty range means no sheet selection was found, and the detection type stays
                // None.
                googleSheetsRange =
                    await _googleSheetsService.GetSelectedRangeAsync(processed.AppNode, url, token);
                if(!string.IsNullOrEmpty(googleSheetsRange))
                    inferredDetectionType = DetectionType.GoogleSheet;
            }
        }

        if (isRegion)
        {
             // A region in Word or PowerPoint ends up with the universal extractor whatever was
             // chosen above.
             if (spApp == SpecializedApp.Word || spApp == SpecializedApp.PowerPoint)
                inferredDetectionType = DetectionType.UniversalExtractor;
        }

        // No screenshot is taken for text inputs or when the caller supplied one; using on a null
        // value is allowed. The image fields below then fall back to the request's values, and
        // finally to Rectangle.Empty.
        using (var takeScreenshotResult = processed.IsTextBox || !string.IsNullOrWhiteSpace(getDataRequest.ScreenshotBase64) ? null : await _screenshotService.TakeScreenshotAsync(new TakeScreenshotRequest
        {
            Node = node,
            IsBrowser = processed.BrowserType != NBrowserType.None,
            HideTopMostAppWindows = true
        }))
        {
            // The page range starts at the viewer page and is capped by both _maxPages and the
            // last page. Example: index 4 with _maxPages 3 gives 4..6 for 10 pages, but 4..4 for 5
            // pages.
            var data = new IndicateElementData
            {
                Node = node,
                AppNode = processed.AppNode,
                SingleInputType = processed.SingleInputType,
                IsRegion = isRegion,
                Application = app,
                Title = title.IsNullOrEmpty() ? null : title,
                FriendlyName = friendlyName,
                BrowserType = processed.BrowserType,
                Url = url,
                ImageArea = takeScreenshotResult?.ScreenshotArea ?? getDataRequest.ScreenshotArea ?? Rectangle.Empty,
                ImageBase64 = takeScreenshotResult?.Image?.ToBase64() ?? getDataRequest.ScreenshotBase64,
                FilePath = processed.FilePath,
                FilePageIndex = processed.FileViewerPageIndex,
                FilePageMaxCount = processed.FilePageCount,
                FilePageRange = new FilePageRange(processed.FileViewerPageIndex, Math.Min(processed.FilePageCount - 1, processed.FileViewerPageIndex + _maxPages - 1)),
                InferredDetectionType = inferredDetectionType,
                GoogleSheetsRange = googleSheetsRange,
                ExcelRangeAddress = excelRangeAddress
            };

            if (getDataRequest.EnableApplicationIconCollection)
            {
                // Started without awaiting, so the data is returned without waiting for the icon,
                // and any failure is not observed here.
                _applicationIconProvider.GetIconBase64Async(data).DoNotAwait();
            }

            return data;
        }
    }

    /// <summary>
    /// True only for Word or PowerPoint, and only while the matching service reports itself
    /// enabled.
    /// </summary>
    private bool CanExportToPdf(SpecializedApp specializedApp)
    {
        return specializedApp == SpecializedApp.Word && IsWordEnabled() ||
               specializedApp == SpecializedApp.PowerPoint && IsPowerPointEnabled();
    }

    /// <summary>
    /// Reads the process name from the application node, falling back to the node itself.
    /// GetDataAsync later uses this name to find the specialized app again.
    /// </summary>
    private async Task<ProcessedNodeData> ProcessNodeAsync(IUiNodeX node, IUiNodeX appNode, SingleInputType singleInputType,
        bool isRegion, Operation operation, CancellationToken token)
    {
        if (node == null)
            return null;

        var processName = await _driverService.GetAttributeAsync<string>(appNode ?? node, UiNodeAttribute.Application);
        return await ProcessNodeAsync(node, appNode, singleInputType, processName, isRegion, operation, token);
    }

        /// <summary>
        /// Order matters here. IE is rejected before anything else, the URL is checked before any
        /// region checks, and the early returns for an Office export or a viewer file skip the URL
        /// and browser handling below.
        /// </summary>
        private async Task<ProcessedNodeData> ProcessNodeAsync(IUiNodeX node, IUiNodeX appNode, SingleInputType singleInputType, string processName,
        bool isRegionSelect, Operation operation, CancellationToken token)
    {
        if (node == null)
            return null;

        var browserType = NBrowserType.None;
        if (await _driverService.IsWebAsync(node))
        {
            browserType = await _driverService.GetBrowserTypeAsync(node);
        }

        if (browserType == NBrowserType.IE)
            throw new ApplicationNotSupportedException(UiPath_UIAutomationNext.IENotSupported);

        var processed = new ProcessedNodeData
        {
            Node = node,
            AppNode = appNode ?? await _driverService.GetTopParentAsync(node),
            BrowserType = browserType,
            ProcessName = processName
        };
        var browserNode = browserType == NBrowserType.None ? null : await _driverService.GetBrowserNodeAsync(node);
        var url = browserType == NBrowserType.None ? null : await _driverService.GetAttributeAsync<string>(browserNode, UiNodeAttribute.Url);
        // For a blank page, the node's own Url attribute replaces the browser's URL when it is
        // non-empty.
        if (url == "about:blank")
        {
            var title = await _driverService.GetAttributeAsync<string>(node, UiNodeAttribute.Url);
            if (!title.IsNullOrEmpty())
                url = title;
        }

        // Called for every node, including non-browser ones, where url is null.
        await _urlFilterService.EnsureValid(url);
        var spApp = _applicationFilterService.GetSpecializedApp(processName);

        // Region selection outside a text input is refused for enabled Excel and for Google Sheets
        // pages. Each case throws CopyRegionNotSupportedException naming the product.
        if (isRegionSelect && singleInputType == SingleInputType.None)
        {
            if (spApp == SpecializedApp.Excel && IsExcelEnabled())
            {
                throw new CopyRegionNotSupportedException(string.Format(UiPath_UIAutomationNext.CopyRegionNotSupported, "Excel"));
            }

            if (_googleSheetsService.IsEnabled && await _googleSheetsService.IsGoogleSheets(url))
            {
                throw new CopyRegionNotSupportedException(string.Format(
                    UiPath_UIAutomationNext.CopyRegionNotSupported, "Google Sheets"));
            }
        }

        if (!isRegionSelect)
        {
            // A Copy in enabled Word or PowerPoint exports the whole document. CurrentPage counts
            // from one and is turned into a zero-based index, so page 3 becomes index 2. Url and
            // SingleInputType are not assigned on this path.
            if (operation == Operation.Copy && CanExportToPdf(spApp))
            {
                var pdfExportResult = spApp == SpecializedApp.Word
                    ? await _wordService.ExportToPdfAsync(processed.AppNode, token)
                    : await _powerPointService.ExportToPdfAsync(processed.AppNode, token);
                processed.FilePath = pdfExportResult.FilePath;
                processed.FilePageCount = pdfExportResult.PageCount;
                processed.FileViewerPageIndex = pdfExportResult.CurrentPage - 1;
                return processed;
            }

            // A file open in a recognised PDF viewer becomes the backing file, with its page data
            // loaded from the viewer and the file.
            var filePath = await _pdfViewerService.GetOpenFileAsync(node, processName, token);
            if (filePath != null)
            {
                processed.FilePath = filePath;
                await LoadPdfFileDataAsync(processed, token);
                return processed;
            }
        }

        processed.Url = url;
        var localFileUrl = url.GetLocalFileUrl();
        // When the URL is not a local file but names a PDF, a Copy downloads it and uses the
        // downloaded path.
        if (string.IsNullOrEmpty(localFileUrl) && operation == Operation.Copy && url.IsPdfFile())
        {
            localFileUrl = await _pdfService.DownloadPdfAsync(processed.Url, token);
        }
        // Only PDFs and images become backing files. For an image, LoadPdfFileDataAsync returns at
        // once, so the page count stays 0.
        if (localFileUrl != null && (localFileUrl.IsPdfFile() || localFileUrl.IsImageFile()))
        {
            if (!_fileSystemService.FileExists(localFileUrl))
            {
                // If the path does not exist as given, percent escapes are decoded, so %20 becomes
                // a space. The decoded path is not checked again.
                localFileUrl = Uri.UnescapeDataString(localFileUrl);
            }
            processed.FilePath = localFileUrl;
            await LoadPdfFileDataAsync(processed, token);
            return processed;
        }

        // For a region in a known browser process whose node was not detected as web content, the
        // app node is switched to the browser node when one is found.
        if (singleInputType == SingleInputType.None && processed.BrowserType == NBrowserType.None &&
            SelectorService.GetBrowserTypeByExe(processName) != NBrowserType.None && isRegionSelect)
        {
            var newBrowserNode = await _driverService.GetBrowserNodeAsync(processed.Node);
            if (newBrowserNode != null)
            {
                processed.AppNode = newBrowserNode;
            }
        }

        processed.SingleInputType = singleInputType;
        return processed;
    }

    /// <summary>
    /// Does nothing for non-PDF paths. The viewer page index and the file's page count are
    /// requested together and awaited as one, and the index is 0 when there is no application node.
    /// </summary>
    private async Task LoadPdfFileDataAsync(ProcessedNodeData processed, CancellationToken token)
    {
        if (!processed.FilePath.IsPdfFile())
            return;

        var taskPageIndex = processed.AppNode == null ? Task.FromResult(0) : _pdfViewerService.GetPageIndexAsync(processed.AppNode, processed.ProcessName, token);
        var taskPageCount = _pdfService.GetPdfPageCountAsync(processed.FilePath);
        await Task.WhenAll(taskPageCount, taskPageIndex);
        processed.FileViewerPageIndex = await taskPageIndex;
        processed.FilePageCount = await taskPageCount;
    }

    /// <summary>
    /// Carries a node's resolved state from ProcessNodeAsync to GetDataAsync. It is also used by
    /// the file route, which fills only the file fields.
    /// </summary>
    private class ProcessedNodeData
    {
        public IUiNodeX Node { get; init; }
        public IUiNodeX AppNode { get; set; }
        public NBrowserType BrowserType { get; init; }
        public string ProcessName { get; init; }
        public SingleInputType SingleInputType { get; set; }
        /// <summary>
        /// Derived from SingleInputType, so it only becomes true after ProcessNodeAsync assigns
        /// that property at its end.
        /// </summary>
        public bool IsTextBox => SingleInputType != SingleInputType.None;
        public string FilePath { get; set; }
        public int FileViewerPageIndex { get; set; }
        public string Url { get; set; }
        public int FilePageCount { get; set; }
    }

    /// <summary>
    /// Unset fields mean no region, no supplied screenshot and icon collection on, because of the
    /// defaults below.
    /// </summary>
    private record GetDataRequest
    {
        public ProcessedNodeData Processed { get; init; }
        public bool IsRegion { get; init; } = false;
        public string ScreenshotBase64 { get; init; }
        public Rectangle? ScreenshotArea { get; init; }
        public bool EnableApplicationIconCollection { get; init; } = true;
    }

    /// <summary>
    /// A missing service counts as disabled rather than causing an exception.
    /// </summary>
    private bool IsExcelEnabled() => _excelService?.IsEnabled ?? false;
    private bool IsWordEnabled() => _wordService?.IsEnabled ?? false;
    private bool IsPowerPointEnabled() => _powerPointService?.IsEnabled ?? false;

    private bool IsPdfEnabled() => _pdfService?.IsEnabled ?? false;

    /// <summary>
    /// Includes images and text, which no other check in the file path route rejects. CSV and Excel
    /// are accepted here without any service check.
    /// </summary>
    private static bool IsSupportedFile(string filePath)
    {
        return filePath.IsPdfFile() || filePath.IsImageFile() || filePath.IsWordFile() || filePath.IsPowerPointFile() ||
               filePath.IsTextFile() || filePath.IsCsvFile() || filePath.IsExcelFile();
    }
}
