/*
 * Works out which PDF file a viewer window is showing and which page it is on, starting from a UI
 * node. Each public method loads the PDF viewer definitions from server configuration on every
 * call and passes them to a private worker. For Acrobat processes, document info read by the
 * driver is tried first. Otherwise the file path comes from matching the window title against the
 * PDF files the window's process has open. The page number comes from running per-application
 * selectors and parsing the text they find. Diagnostic telemetry is sent without being awaited, so
 * it never delays or fails a lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Text;

namespace UiPath.Semantic.Activities.Services
{
    internal class PdfViewerService : IPdfViewerService
    {
        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;
        private readonly IPdfService _pdfService;
        private readonly IFileSystemService _fileSystemService;
        private readonly ITaggedLogger _logger;
        private readonly IServerConfigurationService _serverConfigurationService;
        private readonly ISemanticTelemetryService _telemetryService;
        private readonly IUiHighlightService _highlightService;
        private readonly IConfigService _configService;

        public PdfViewerService(IDriverService driverService, IDriverAsyncService driverAsyncService, IPdfService pdfService, IFileSystemService fileSystemService, ITaggedLoggerFactory loggerFactory, IServerConfigurationService serverConfigurationService, ISemanticTelemetryService telemetryService, IConfigService configService, IUiHighlightService highlightService)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
            _pdfService = pdfService;
            _fileSystemService = fileSystemService;
            _serverConfigurationService = serverConfigurationService;
            _telemetryService = telemetryService;
            _highlightService = highlightService;
            _configService = configService;
            _logger = loggerFactory.Create<PdfViewerService>();
        }

        public async Task<string> GetOpenFileAsync(IUiNodeX node, string processName, CancellationToken token)
        {
            var definitions = await _serverConfigurationService.GetAsync<PdfViewerDefinitions>(ServerConfigurationKey.PdfViewers, token);
            return await GetOpenFileInternalAsync(node, processName, definitions, token);
        }

        public async Task<int> GetPageIndexAsync(IUiNodeX node, string processName, CancellationToken token)
        {
            var definitions = await _serverConfigurationService.GetAsync<PdfViewerDefinitions>(ServerConfigurationKey.PdfViewers, token);
            int? pageNumber = await GetPageIndexInternalAsync(node, processName, definitions, token);
            // The page number found is treated as one-based and turned into a zero-based index,
            // including Acrobat's PageStartIndex: "3" becomes 2. When nothing is found the result
            // is 0, so callers get the first page instead of an error.
            return pageNumber.HasValue ? pageNumber.Value - 1 : 0;
        }

        /// <summary>
        /// Returns false without any driver call for non-Acrobat processes. Returns true only when
        /// a non-null FilePath was found. On false, adobeFileInfo may still hold an object whose
        /// path is null.
        /// </summary>
        private bool TryGetAdobeFileInfo(IUiNodeX topParent, string processName, out AcrobatDocumentFileInfo adobeFileInfo)
        {
            adobeFileInfo = null;
            if (!DriverApplicationService.IsAdobeExe(processName))
            {
                return false;
            }

            adobeFileInfo = _driverService.GetAcrobatDocumentFileInfo(topParent, true);
            if (adobeFileInfo?.FilePath == null)
            {
                // When the given window yields no path, its owner window is asked as well.
                var ownerWindow = _driverService.GetOwnerWindow(topParent);
                if (ownerWindow != null)
                {
                    adobeFileInfo = _driverService.GetAcrobatDocumentFileInfo(ownerWindow, true);
                }
                return adobeFileInfo?.FilePath != null;
            }

            _logger.Info?.Write($"TryGetAdobeFileInfo extracted by Adobe attribute: {adobeFileInfo}");
            return true;
        }

        private async Task<int?> GetPageIndexInternalAsync(IUiNodeX node, string processName, PdfViewerDefinitions definitions, CancellationToken token)
        {
            // Acrobat info is used only when it carries a page index; otherwise the selector
            // definitions below still run, even if a file path was found.
            if (TryGetAdobeFileInfo(node, processName, out var adobeFileInfo) && adobeFileInfo.PageStartIndex.HasValue)
            {
                return adobeFileInfo.PageStartIndex;
            }

            if (_driverService.IsWeb(node))
            {
                // Web nodes are replaced by their top-level window so the definitions' selectors
                // are searched from the window root.
                node = _driverService.TryGetTopLevelWindow(node, false);
            }

            // Only the first definition for the process that has page-index data is evaluated,
            // because the loop returns right after it. Definitions with no data, or whose search
            // was cancelled, are skipped.
            foreach (var definition in definitions.GetByApp(processName))
            {
                var pageIndexData = definition.PageIndexData;
                if (pageIndexData == null && !definition.PageIndexSelectors.IsNullOrEmpty())
                {
                    // An older plain list of selector strings is wrapped into page-index entries
                    // with default settings when no structured data is configured.
                    pageIndexData = definition.PageIndexSelectors.Select(s => new PdfViewerPageIndexSelector { Selector = s }).ToArray();
                }

                if (pageIndexData == null || pageIndexData.Length == 0)
                {
                    continue;
                }

                // Results come back in selector order, so results[idx] belongs to
                // pageIndexData[idx] in the loop below. A timeout of 0 means the search does not
                // wait for elements to appear.
                ISelectorData[] selectors = pageIndexData.Select(CreateSelectorData).OfType<ISelectorData>().ToArray();
                var results = await _driverAsyncService.MultiFindAsync(node, selectors, NWaitForReady.None, NElementVisibility.None, 0, token);
                if (token.IsCancellationRequested)
                {
                    continue;
                }

                // If no selector matched anything, the lookup stops here with null and no later
                // definition is tried.
                if (results == null || !results.Any(r => r.Value != null && r.Value.Matches.Any()))
                {
                    _telemetryService.SendPdfViewerAsync(processName, "NoSelectorMatches").DoNotAwait();
                    return null;
                }

                var attribute = definition.PageIndexAttribute.IsNullOrEmpty() ? UiNodeAttribute.Text : UiNodeAttribute.From(definition.PageIndexAttribute);
                int? pageIdx = null;
                // The scan stops at the first positive page number. A parsed 0 or a negative value
                // does not stop it, so a later match can still replace it; a null pageIdx compares
                // as not greater than 0.
                results.ForEachWithIndex((result, idx) =>
                {
                    if (pageIdx > 0 || result.Value?.Matches == null)
                    {
                        return;
                    }

                    var data = pageIndexData[idx];
                    result.Value.Matches.ForEachWithIndex((match, _) =>
                    {
                        var matchNode = match?.NodeX;
                        if (pageIdx > 0 || matchNode == null)
                        {
                            return;
                        }

                        // Matches whose accessibility state contains "invisible", in any letter
                        // case, are skipped.
                        if (data.EnsureVisibilityByAAState)
                        {
                            string state = _driverService.GetAttribute<string>(matchNode, UiNodeAttribute.ActiveAccessibilityState);
                            if (!string.IsNullOrEmpty(state) && state.IndexOf("invisible", StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                return;
                            }
                        }

                        // An attribute set on the individual selector entry overrides the
                        // definition-wide attribute, which itself defaults to Text.
                        var nodeAttribute = attribute;
                        if (!string.IsNullOrEmpty(data.Attribute))
                        {
                            nodeAttribute = UiNodeAttribute.From(data.Attribute);
                        }

                        string value = _driverService.GetAttribute<string>(matchNode, nodeAttribute)?.Trim();
                        if (string.IsNullOrEmpty(value))
                        {
                            _telemetryService.SendPdfViewerAsync(processName, "AttributeValueIsEmpty_" + attribute.AttributeName).DoNotAwait();
                            return;
                        }

                        if (_configService.IsDebugDetectionsEnabled())
                        {
                            _highlightService.HighlightAsync(matchNode, CancellationToken.None).DoNotAwait();
                        }

                        if (int.TryParse(value, out int page))
                        {
                            pageIdx = page;
                            return;
                        }

                        // Handles "current/total" text: "3/12" splits into "3" and "12", and the
                        // first part gives page 3. Empty parts are dropped before the first one is
                        // taken.
                        if (value.Contains('/'))
                        {
                            string firstPart = value.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                            if (!string.IsNullOrEmpty(firstPart) && int.TryParse(firstPart, out int partPage))
                            {
                                pageIdx = partPage;
                                return;
                            }
                        }

                        // The unparsed value is put into the event name, so each distinct text is
                        // reported as its own event.
                        _telemetryService.SendPdfViewerAsync(processName, "AttributeValueNotParseable_" + attribute.AttributeName + "_" + value).DoNotAwait();
                    });
                });
                // Returned even when still null; other definitions are not tried once one had
                // data.
                return pageIdx;
            }

            return null;
        }

        private static PartialSelectorData CreateSelectorData(PdfViewerPageIndexSelector selector)
        {
            var selectorData = new PartialSelectorData();
            selectorData.Selector = selector.Selector;
            selectorData.FindAll = selector.FindAll;
            // With EnsureVisibility off, Visibility is left null instead of set to a value, so no
            // visibility requirement is added to the search.
            selectorData.Visibility = selector.EnsureVisibility ? NElementVisibility.Visible : (NElementVisibility?)null;
            return selectorData;
        }

        private async Task<string> GetOpenFileInternalAsync(IUiNodeX node, string processName, PdfViewerDefinitions definitions, CancellationToken token)
        {
            // The definitions decide per process whether a path should be inferred at all; when
            // they say no, the result is null.
            if (!definitions.ShouldInferPdfFilePath(processName))
            {
                return null;
            }

            // The window title and the open-file list belong to the top-level window, not to the
            // inner node.
            var topParent = _driverService.GetTopParent(node);
            if (TryGetAdobeFileInfo(topParent, processName, out var adobeFileInfo))
            {
                return adobeFileInfo.FilePath;
            }

            string title = _driverService.GetAttribute<string>(topParent, UiNodeAttribute.Title);
            _logger.Info?.Write("Title : " + title);
            // Without a title there is nothing to match files against, so the result is null even
            // if the process has PDFs open.
            if (string.IsNullOrWhiteSpace(title))
            {
                return null;
            }

            // A null file list is treated as empty, and only paths that are PDF files are kept as
            // candidates.
            string[] pdfFilePaths = (_driverService.GetOpenFiles(topParent) ?? Array.Empty<string>()).Where(f => f.IsPdfFile()).ToArray();
            if (pdfFilePaths.Length != 0)
            {
                string filePath = await GetMatchingFilePathAsync(pdfFilePaths, title, token);
                if (filePath != null)
                {
                    return filePath;
                }
            }

            _logger.Warning?.Write("FilePath NOT detected - title=" + title + ", processName=" + processName);
            return null;
        }

        private async Task<string> GetMatchingFilePathAsync(string[] pdfFilePaths, string pdfViewerTitle, CancellationToken token)
        {
            // The cheapest check comes first: the title starts with the file name followed by " -
            // ", compared case-insensitively. For example, "report.pdf - Viewer" matches
            // C:\docs\report.pdf.
            string directMatch = pdfFilePaths.Where(p => IsMatch(p, pdfViewerTitle)).SingleOrDefaultSafe(null);
            if (directMatch != null)
            {
                _logger.Info?.Write("FilePath detected by file path directly: " + directMatch);
                return directMatch;
            }

            // Only when no direct match is found is viewer info read for every candidate, to
            // compare titles the way the viewer would show them.
            List<PdfViewerInfo> matches = (await _pdfService.GetViewerInfos(pdfFilePaths, token)).Where(i => IsMatch(i, pdfViewerTitle)).ToList();
            if (matches.Count == 0)
            {
                _logger.Info?.Write("NO MATCHES");
                return null;
            }

            if (matches.Count == 1)
            {
                string singleMatch = matches[0].FilePath;
                _logger.Info?.Write("FilePath detected by single match: " + singleMatch);
                return singleMatch;
            }

            // Several matches are resolved by the longest viewer title. With the window "Report -
            // Final - Viewer", the titles "Report" (6) and "Report - Final" (14) both match, and
            // the second is chosen. A tie for the longest gives null, so no file is guessed.
            int maxTitleLen = matches.Max(i => GetViewerTitle(i, true).Length);
            if (matches.Count(i => GetViewerTitle(i, true).Length == maxTitleLen) > 1)
            {
                _logger.Info?.Write("NO MATCHES due to duplicate matching files: " + string.Join(", ", matches.Where(i => GetViewerTitle(i, true).Length == maxTitleLen).Select(i => i.FilePath)));
                return null;
            }

            string longestMatch = matches.First(i => GetViewerTitle(i, true).Length == maxTitleLen).FilePath;
            _logger.Info?.Write("FilePath detected by viewer title max length: " + longestMatch);
            return longestMatch;
        }

        private bool IsMatch(string filePath, string pdfViewerTitle)
        {
            string fileName = _fileSystemService.GetFileNameSafe(filePath);
            return pdfViewerTitle.StartsWith(fileName + " - ", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Unlike the file-name check, these title comparisons are case-sensitive.
        /// </summary>
        private static bool IsMatch(PdfViewerInfo info, string pdfViewerTitle)
        {
            string viewerTitle = GetViewerTitle(info, true);
            // Accepts the exact title, or the title followed by " - " and any viewer suffix.
            if (viewerTitle == pdfViewerTitle)
            {
                return true;
            }

            if (pdfViewerTitle.StartsWith(viewerTitle + " - "))
            {
                return true;
            }

            // A secure document is retried as a wildcard pattern "<title> (*) - *", built without
            // the " (SECURED)" suffix, so any text in parentheses shown by the viewer is accepted.
            if (info.IsSecure)
            {
                viewerTitle = GetViewerTitle(info, false);
                viewerTitle += " (*) - *";
                if (TextMatcher.IsWildcardMatch(viewerTitle, pdfViewerTitle, false, false))
                {
                    return true;
                }
            }

            return false;
        }

        private static string GetViewerTitle(PdfViewerInfo info, bool addSecured = true)
        {
            // The document's own Title is used only when IsTitleUsed is set and Title is not null;
            // otherwise the file name is used. The " (SECURED)" suffix added below also counts
            // toward the length used to break ties.
            string title = !info.IsTitleUsed ? info.FileName : info.Title ?? info.FileName;
            if (info.IsSecure && addSecured)
            {
                title += " (SECURED)";
            }
            return title;
        }
    }
}
