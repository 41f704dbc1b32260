/*
 * Builds a Schema of the elements on the page behind an indicated node. PDF files are tried first
 * through the PDF extractor, and the DOM path runs only for web nodes. That path picks a framework
 * handler, awaits server configuration fetched in parallel, runs element analysis and rebuilds a
 * DOM tree. It then runs a fixed order of enrichment passes before converting the elements to
 * schema elements, tables and raw elements. Each step's timing goes into one shared StringBuilder
 * that ends up in the schema's JSON data, and a debugger scope created here is disposed in the
 * finally block whether the method returns or throws.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

using static BaseExtractor<ExtractDOMRequest>;

partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    /// <summary>
    /// Returns null when the node is not a web node, and a Schema with no elements when analysis
    /// finds none, so callers can tell "not a browser" apart from "nothing found".
    /// </summary>
    private async Task<Schema> GetSchemaInternalAsync(ExtractDOMRequest request, DOMSettings settings, CancellationToken token)
    {
        var node = request.IndicateData.Node;

        // !!! This implementation will use PdfExtractorService by default
        if (request.IndicateData.FilePath.IsPdfFile())
        {
            _logger.Debug?.Write("PDF detected. Using PDFService …");

            // The PDF result is used only when it has raw elements; otherwise control falls
            // through to the DOM path, which still needs the node to be a web node.
            var pdfExtractorResponse = await _pdfExtractorService.GetSchemaAsync(new PdfExtractSchemaRequest
            {
                FilePath = request.IndicateData.FilePath,
                FilePageRange = request.IndicateData.FilePageRange,
                RootNode = node
            }, token);

            if (pdfExtractorResponse != null && !pdfExtractorResponse.RawElements.IsNullOrEmpty())
            {
                _logger.Debug?.Write("Schema detected using PDFService.");
                return pdfExtractorResponse;
            }
            
            _logger.Debug?.Write("Unable to detect schema using PDFService. Continue …");
        }

        // This check runs after the PDF attempt, so a failed PDF extraction on a non-browser node
        // ends here with null.
        if (!await _driverAsyncService.IsWebAsync(node))
        {
            _logger.Error?.Write("DOM Extractor requested for non-browser application");
            return null;
        }

        var detectionSummaryBuilder = new StringBuilder();

        Stopwatch stopwatch = Stopwatch.StartNew();
        Stopwatch stepStopwatch = Stopwatch.StartNew();

        // Not awaited here, so the configuration fetch runs while the debugger attaches and the
        // framework is detected; it is awaited just before the analysis request needs it.
        var configTask = _serverConfigurationService.GetAsync<DOMExtractorConfig>(
            ServerConfigurationKey.DOMExtractorConfig, token);

        stepStopwatch.Restart();
        // The ?? binds before ?:, so the test is (IsAttached ?? false). An attached scope from the
        // request yields null and is reused. A missing or detached one makes this method create
        // and own a new scope, which is disposed in the finally block.
        var debuggerScope = request.DebuggerScope?.IsAttached ?? false
            ? null
            : _browserDebuggerScopeFactory.CreateScope();
        try
        {
            // Started but not awaited; the same task goes into the analysis request and into
            // AddCVElements, so the code that needs the debugger waits on it there.
            var attachDebuggerTask = AttachDebuggerAsync(request, debuggerScope, token);

            // Each anchor source runs only when both the request and the settings enable it.
            var enableDomRelations = request.EnableDOMRelationsAnchors && settings.EnableDOMRelationsAnchors;
            var enableGeometricalAnchors = request.EnableGeometricAnchors && settings.EnableGeometricAnchors;

            IDOMExtractorFramework frameworkHandler;
            DOMExtractorConfig configuration;
            AnalysisRequest analysisRequest;
            AnalysisResponse analysisResponse;

            try
            {
                // An explicit framework type on the request skips detection; otherwise
                // TryGetFrameworkAsync inspects the node.
                DOMFrameworkTypeWithVariant framework = request.FrameworkType.HasValue
                    ? new DOMFrameworkTypeWithVariant(request.FrameworkType.Value, request.FrameworkVarint)
                    : await TryGetFrameworkAsync(node);

                // The handler may be null, which means generic extraction; later framework
                // features then fall back to None.
                frameworkHandler = _domFrameworkService.GetExtractorService(framework.Type);
                LogPerformanceSummary("Get framework handler", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);

                _logger.Debug?.Write(frameworkHandler is not null ? "Using frameworkHandler" : "Using generic framework");

                stepStopwatch.Restart();
                configuration = await configTask;
                LogPerformanceSummary("Get server configuration", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);

                stepStopwatch.Restart();

                // ProgressAction lets the analysis add its own timings to the same summary, each
                // as "message in Nms, ".
                analysisRequest = new AnalysisRequest
                {
                    ProgressAction = (message, duration) => detectionSummaryBuilder.Append($"{message} in {duration}ms, "),
                    CVTask = AddCVElements(settings, request, frameworkHandler, attachDebuggerTask),
                    DebuggerAttachTask = attachDebuggerTask,
                    Framework = framework,
                    FrameworkHandler = frameworkHandler,
                    EnableAutoAnchors = settings.EnableAutoAnchors,
                    EnableTopLayerDetection = request.EnableTopLayerDetection,
                    WebAttributes = settings.WebAttributes,
                    ExtractCVTables = request.ExtractCVTables,
                    ExtractFrameworkTables = request.ExtractFrameworkTables,
                    EnableFullExtraction = settings.EnableFullExtraction,
                    RecoveryCache = request.RecoveryCache,
                    Config = configuration,
                    ElementDefinitionMatchMode = request.ElementDefinitionMatchMode,
                    EnableFieldStateExtraction = request.EnableFieldStateExtraction,
                    ExtractionNodeType = request.ExtractionNodeType,
                    SessionId = Guid.NewGuid().ToString(),
                    PreviousSessionId = request.PreviousSessionId,
                    EnableSessionHistory = request.EnableSessionHistory,
                    EnableTextNodes = request.EnableTextNodes,
                    EnableAds = request.EnableAds,
                };
                // The analysis receives both the CV task and the debugger task and is expected to
                // await them itself.
                analysisResponse = await GetElementsAsync(analysisRequest, node, token);
            }
            catch (Exception ex)
            {
                // Traced and rethrown with the original stack; the outer finally still disposes
                // the debugger scope.
                ex.Trace(TraceEventType.Error);
                throw;
            }

            var elements = analysisResponse?.Elements;

            // Covers both a null response and an empty element array; the returned schema has
            // empty element and table arrays and null raw elements.
            if (elements == null || elements.Length is <= 0)
            {
                _logger.Error?.Write("Unable to find any element");
                return new Schema(DetectionType.ComputerVision, Array.Empty<SchemaElement>(), Array.Empty<SchemaElementTable>(), null);
            }

            stepStopwatch.Restart();
            {
                // Invalid parent ids are only logged; processing goes on with them.
                if (elements.HasInvalidParentIds())
                {
                    _logger.Error?.Write($"GetSchemaInternalAsync ::: Invalid parentIds detected directly after extraction -> {string.Join(", ", elements.GetInvalidParentIds())}");
                }

                // The tree is the shared structure that most later passes change in place.
                var tree = CreateDOMTree(elements);
                LogPerformanceSummary("Created DOMTree", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();
                tree.RemoveDuplicateInputElements();
                LogPerformanceSummary("Cleaned RemoveDuplicateInputElements", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);

                stepStopwatch.Restart();
                // The array is rebuilt from the tree so that duplicates removed by the previous
                // step no longer reach the steps that use the array. The tree's root node is left
                // out.
                elements = tree.GetNodes().Where(e => !e.IsRoot).Select(e => e.Element).ToArray();

                if (elements.HasInvalidParentIds())
                {
                    _logger.Error?.Write($"GetSchemaInternalAsync ::: Invalid parentIds detected after RemoveDuplicateInputElements -> {string.Join(", ", elements.GetInvalidParentIds())}");
                }


                // A null handler gives None, so neither framework opt-out flag is set.
                var frameworkFeatures = frameworkHandler?.GetFeatures() ?? DOMExtractorFrameworkFeatures.None;

                var relationsDurationMs = 0L;

                // DOM relations run only if at least one input element lacks a strong anchor, and
                // a framework can opt out through DisableAIBasedAnchors.
                if (enableDomRelations
                    && !frameworkFeatures.HasFlag(DOMExtractorFrameworkFeatures.DisableAIBasedAnchors)
                    && elements.Any(e => e.IsInput() && !e.Anchor.IsStrongAnchor()))
                {
                    _logger.Debug?.Write($"Running DOM relations over {elements.Length} elements …");

                    var relations = (await _domRelationsService.GetRelationsAsync(elements, token)).ToArray();
                    // Stays 0 when relations are skipped, and is reported that way in the JSON
                    // data.
                    relationsDurationMs = stepStopwatch.ElapsedMilliseconds;
                    LogPerformanceSummary($"DOM relations returned {relations.Length} relations", relationsDurationMs, detectionSummaryBuilder);

                    stepStopwatch.Restart();
                    CollectAnchorsFromRelations(relations, configuration);
                    LogPerformanceSummary("Collected anchors from relations", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);

                    stepStopwatch.Restart();
                }

                if (enableGeometricalAnchors && !frameworkFeatures.HasFlag(DOMExtractorFrameworkFeatures.DisableGeometricalAnchors))
                {
                    _domGeometricAutoAnchorService.SetAutoAnchors(tree);
                    LogPerformanceSummary("Collected geometrical anchors", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                // Anchor data cached from an earlier run is applied to the element array rather
                // than to the tree.
                if (request.RecoveryCache?.ElementsAnchorData != null)
                {
                    _domAnchor2Service.SetAutoAnchors(request.RecoveryCache?.ElementsAnchorData, elements);
                    LogPerformanceSummary("Collected anchors from previous anchors data", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                // Radio groups are collected before promotion, so the promotion step sees the
                // groups that were just formed.
                if (settings.EnableGroups)
                {
                    _domExtractorRadioService.CollectRadioButtonGroups(tree);
                    LogPerformanceSummary("Collected radio groups", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();

                    PromoteRadioButtonsToCheckboxesIfNeeded(tree);
                    LogPerformanceSummary($"PromoteRadioButtonsToCheckboxesIfNeeded", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                // Runs every time, unlike the gated passes around it.
                _domExtractorValueService.CollectValues(tree);
                LogPerformanceSummary("Collected values", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();

                if (settings.EnableAutoAnchors)
                {
                    // Placed after CollectValues, so the values collected just above are in place
                    // when anchors are derived from them.
                    CollectAutoAnchorFromValue(tree);
                    LogPerformanceSummary("Collected anchors from values", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                // Section for clipping detection on elements - invalidates elements if outside clipping region
                CollectDateTimeElements(tree);
                LogPerformanceSummary("Collected date time elements from tree", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();

                // Date groups are built after the date-time elements above have been collected
                // from the tree.
                if (settings.EnableGroups)
                {
                    _domDateGroupService.CollectDateTimeGroups(tree);

                    LogPerformanceSummary("Collected date groups", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                if (request.EnableContextNodesCollection)
                {
                    CollectContextNodes(tree);
                    LogPerformanceSummary("Collecting schema context nodes", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

                if (request.EnableFormRootNodesCollection)
                {
                    CollectFormRootNodes(tree);
                    LogPerformanceSummary("Collecting form root nodes", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }
                // Only nodes with a non-empty clipping region are filtered.
                if (!_driverService.GetClippingRegion(request.IndicateData.Node).IsNullOrEmpty())
                {
                    // The position is relative and takes the clipping region into account; a null
                    // or empty rectangle leaves all elements in place.
                    Rectangle? position = await _driverAsyncService.GetPositionAsync(request.IndicateData.Node, absolute: false, considerClippingRegion: true);
                    if (position != null && !position.Value.IsEmpty)
                    {
                        // Only the element array is filtered, so elements outside the region drop
                        // out of the schema, tables and JSON counts, but the tree itself is not
                        // changed.
                        elements = elements.Where(entry => entry.InBounds(position.Value)).ToArray();
                    }
                   
                    LogPerformanceSummary("Collected clipping region", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                    stepStopwatch.Restart();
                }

            // End of section for clipping detection

                var offset = request.IndicateData.ImageArea.Location.Minus();
                // The same offset, taken from the image area's location, is applied to both schema
                // elements and tables, so they share one coordinate origin.
                var schemaElements = GetSchemaElements(elements, settings, offset);
                LogPerformanceSummary("Collected schema elements", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();
                var tables = GetSchemaTables(elements, offset);
                LogPerformanceSummary("Collected schema tables", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();
                // Raw elements are built from both the filtered elements and the schema elements
                // derived from them.
                var rawElements = GetSchemaRawElements(elements, schemaElements, settings);

                LogPerformanceSummary("Collected raw schema elements", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();

                var schema = new Schema(DetectionType.ComputerVision, schemaElements, tables, rawElements)
                {
                    Node = request.IndicateData.Node
                };

                LogPerformanceSummary("Created schema", stepStopwatch.ElapsedMilliseconds, detectionSummaryBuilder);
                stepStopwatch.Restart();

                // The overall stopwatch stops here, so the JSON and detection-data steps below are
                // not included in ExecutionTime.
                stopwatch.Stop();

                var stopwatchElapsedMilliseconds = stopwatch.ElapsedMilliseconds;

                _logger.Debug?.Write($"Done generating schema with DOMExtractor in {stopwatchElapsedMilliseconds}ms");

                // StepByStep counts input elements per type source, leaving out those with source
                // None. AnchorsUsed counts anchors per type, and the default anchor type is shown
                // as "Placeholder": three elements whose anchor type is default give one entry
                // with Key "Placeholder" and Count 3.
                schema.JsonData = new
                {
                    request.IndicateData.Url,
                    ExecutionTime = $"{stopwatchElapsedMilliseconds}ms",
                    DOMRelationsExecutionTime = $"{relationsDurationMs}ms",
                    StepByStep = elements
                        .Where(e => e.ElementTypeSource != ElementTypeSource.None && e.ElementType.IsInputElement())
                        .GroupBy(e => e.ElementTypeSource)
                        .Select(e => new { Key = e.Key, Count = e.Count() }),
                    AnchorsUsed = elements
                        .Where(e => e.Anchor != null)
                        .GroupBy(e => e.Anchor.Type)
                        .Select(e => new { Key = e.Key == default ? "Placeholder" : e.Key.ToString(), Count = e.Count() }),
                    DetectionDetails = detectionSummaryBuilder.ToString(),
                    DetectionSnapshotVersion = UIAutomationSettings.Version,
                };

                // The step stopwatch was restarted after "Created schema", so this time covers
                // only building the JSON object.
                _logger.Debug?.Write($"Created JSON data for schema [ExecutionTime={stepStopwatch.ElapsedMilliseconds}ms]");
                stepStopwatch.Restart();

                // The analysis's element definitions become the recovery cache on the result, and
                // the session id is the same one generated for the analysis request.
                schema.DetectionData = new DOMDetectionData
                {
                    RecoveryCache = new()
                    {
                        ElementDefinitions = analysisResponse.ElementDefinitions
                    },
                    DOMCVData = analysisResponse.CVData,
                    SessionId = analysisRequest.SessionId,
                };

                _logger.Debug?.Write($"Created detection data for schema [ExecutionTime={stepStopwatch.ElapsedMilliseconds}ms]");
                stepStopwatch.Stop();

                return schema;
            }
        }
        finally
        {
            // Disposes only a scope created by this method; when the request's scope was already
            // attached, debuggerScope is null and nothing is disposed.
            debuggerScope?.Dispose();
        }
    }
}
