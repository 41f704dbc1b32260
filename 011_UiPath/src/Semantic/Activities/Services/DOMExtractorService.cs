using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService {
    private const int TextElementMaxLength = 500;
    private readonly IDriverService _driverService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IPersistenceService _persistenceService;
    private readonly IPdfExtractorService _pdfExtractorService;
    private readonly ITaggedLogger _logger;
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly IServerConfigurationService _serverConfigurationService;
    private readonly IDOMRelationsService _domRelationsService;
    private readonly IComputerVisionService _computerVisionService;
    private readonly IDOMExtractorRadioService _domExtractorRadioService;
    private readonly IDOMExtractorValueService _domExtractorValueService;
    private readonly IDOMDateGroupService _domDateGroupService;
    private readonly IDOMDateTimeService _domDateTimeService;
    private readonly IDOMGeometricAutoAnchor _domGeometricAutoAnchorService;
    private readonly IDOMExtractorFrameworkService _domFrameworkService;
    private readonly IDOMTableExtractionService _domTableExtractionService;
    private readonly IDOMClickPointInfoService _domClickPointInfoService;
    private readonly IBrowserDebuggerScopeFactory _browserDebuggerScopeFactory;
    private readonly IApplicationConfigProvider _applicationConfigProvider;
    private readonly IImageDrawingService _imageDrawingService;
    private readonly IPatternService _patternService;
    private readonly IRulesManager _rulesManager;
    private readonly IDOMAnchor2Service _domAnchor2Service;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly ITopLayerExtractorService _topLayerExtractorService;

    /// <summary>
    /// Created lazily so the one-slot semaphore only exists once an extraction runs. Being static,
    /// it is shared by every instance of this service in the process, so at most one extraction
    /// runs at a time across all of them.
    /// </summary>
    private static readonly Lazy<SemaphoreSlim> s_extractionSemaphore = new(() => new(1, 1));
    
    public DOMExtractorService(
        IDriverService driverService,
        IDriverAsyncService driverAsyncService,
        IPersistenceService persistenceService,
        IPdfExtractorService pdfExtractorService,
        ITaggedLoggerFactory factory,
        ISemaJsRunnerService jsRunner,
        IDOMRelationsService domRelationsService,
        IComputerVisionService computerVisionService,
        IDOMExtractorRadioService domExtractorRadioService,
        IDOMExtractorValueService domExtractorTextService,
        IServerConfigurationService serverConfigurationService,
        IDOMDateGroupService domDateGroupService,
        IDOMGeometricAutoAnchor domGeometricAutoAnchorService,
        IDOMDateTimeService domDateTimeService,
        IDOMExtractorFrameworkService domFrameworkService,
        IDOMTableExtractionService domTableExtractionService,
        IDOMClickPointInfoService domClickPointInfoService,
        IBrowserDebuggerScopeFactory browserDebuggerScopeFactory,
        IApplicationConfigProvider applicationConfigProvider,
        IImageDrawingService imageDrawingService,
        IPatternService patternService,
        IRulesManager rulesManager,
        IDOMAnchor2Service domAnchor2Service,
        ISemanticTelemetryService telemetryService,
        ITopLayerExtractorService topLayerExtractorService) {
        _driverService = driverService;
        _driverAsyncService = driverAsyncService;
        _persistenceService = persistenceService;
        _pdfExtractorService = pdfExtractorService;
        _jsRunner = jsRunner;
        _domRelationsService = domRelationsService;
        _computerVisionService = computerVisionService;
        _serverConfigurationService = serverConfigurationService;
        _browserDebuggerScopeFactory = browserDebuggerScopeFactory;
        _applicationConfigProvider = applicationConfigProvider;
        _domExtractorRadioService = domExtractorRadioService;
        _domExtractorValueService = domExtractorTextService;
        _domDateGroupService = domDateGroupService;
        _domDateTimeService = domDateTimeService;
        _domFrameworkService = domFrameworkService;
        _domGeometricAutoAnchorService = 
            domGeometricAutoAnchorService; 
        _domTableExtractionService = domTableExtractionService;
        _domClickPointInfoService = domClickPointInfoService;
        _imageDrawingService = imageDrawingService;
        _patternService = patternService;
        _rulesManager = rulesManager;
        _domAnchor2Service = domAnchor2Service;
        _telemetryService = telemetryService;
        _topLayerExtractorService = topLayerExtractorService;
        _logger = factory.Create<DOMExtractorService>();
    }

    public async Task<Schema?> GetSchemaAsync(
        ExtractDOMRequest request, DOMSettings settings, CancellationToken token) {
        var schema = await GetSchemaThreadSafeAsync(request, settings, token);
        PostProcessSchema(schema);
        return schema;
    }

    protected override async Task<Schema?> GetSchemaInternalAsync(ExtractDOMRequest request, CancellationToken token) {
        _logger.Verbose?.Write("Begin get schema async");
        var config = await _applicationConfigProvider.GetConfiguration(request.IndicateData);
        return await GetSchemaThreadSafeAsync(request, config.DOMExtractor, token);
    }
    
    /// <summary>
    /// Waiting on the semaphore honours the token and throws OperationCanceledException if the wait
    /// is cancelled. A token that becomes cancelled just after the semaphore is acquired returns
    /// null rather than throwing.
    /// </summary>
    private async Task<Schema?> GetSchemaThreadSafeAsync(
        ExtractDOMRequest request, DOMSettings settings, CancellationToken token) {
        // Wait async until the semaphore is acquired
        await s_extractionSemaphore.Value.WaitAsync(token);
        try {
            if (token.IsCancellationRequested)
                return null;
            
            return await GetSchemaInternalAsync(request, settings, token);
        } finally {
            // Release sits in finally so that a failure in the extraction cannot leave the
            // semaphore held and block every later call.
            s_extractionSemaphore.Value.Release();
        }
    }
    
    private void LogPerformanceSummary(string message, long elapsedMilliseconds, System.Text.StringBuilder summaryBuilder) {
        _logger.Debug?.Write($"{message} [ExecutionTime={elapsedMilliseconds}ms]");
        summaryBuilder.Append($" | {message} {elapsedMilliseconds}ms");
    }
    
    private async Task<Schema?> GetSchemaInternalAsync(
        ExtractDOMRequest request, DOMSettings settings, CancellationToken token) {
        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
        var executionSummaryBuilder = new System.Text.StringBuilder("DOMExtractorService Performance Summary:");
        
        // The request must carry both an editor reference element and indicate data. Otherwise the
        // whole request is reported as the null argument.
        if (request is not { EditorReferenceElement: { } editorReferenceElement, IndicateData: { } indicateData })
            throw new ArgumentNullException(nameof(request));

        var rootNode = editorReferenceElement.Node;
        var domTree = CreateDOMTree(request.RawUiNodes);
        var domExtractorFramework = _domFrameworkService.GetDomFramework(rootNode, domTree);

        // The React-grid framework skips the browser debugger entirely. Otherwise the attach
        // starts now and runs alongside the CV analysis.
        var debuggerAttachTask = domExtractorFramework.IsReactGridFramework
            ? Task.FromResult((IBrowserDebuggerScope?)null)
            : AttachDebuggerAsync(request, _browserDebuggerScopeFactory.Get(rootNode.GetProcessInfo().ProcessId), token);

        stopwatch.Restart();
        var cv = await GetCVElementsAsync(request, settings, domExtractorFramework, debuggerAttachTask);
        LogPerformanceSummary("CV Elements Analysis Completed", stopwatch.ElapsedMilliseconds, executionSummaryBuilder);

        var analysisRequest = new AnalysisRequest(cv, settings, request.IsFromApp) {
            IsFromAppV3 = request.IsFromAppV3,
            CvData = request.CvData,
            FrameworkType = domExtractorFramework.FrameworkType,
            DomTree = domTree,
            AllCheckboxAndRadioSvgs = request.AllCheckboxAndRadioSvgs
        };

        stopwatch.Restart();
        var elementsResponse = await GetElementsAsync(rootNode, analysisRequest, token);
        LogPerformanceSummary("Elements Cache Building Completed", stopwatch.ElapsedMilliseconds, executionSummaryBuilder);
        
        // The debugger scope is removed only after the element cache is built, so it stays
        // attached for the whole DOM analysis.
        if (await debuggerAttachTask is { } d)
            await _browserDebuggerScopeFactory.RemoveAsync(d);

        var metadata = new List<KeyValuePair<string, string>>();

        stopwatch.Restart();
        var activityFromWebAppJsonRaw = request.ActivityFromWebAppJsonRaw;

        var framework = new DOMFrameworkTypeWithVariant(DOMFrameworkType.None);
        // Forge frameworks skip the JS framework probe and keep the framework type None.
        if (!domExtractorFramework.IsForge)
            framework = await TryGetFrameworkAsync(rootNode);

        // When the request already names its web-app activity, that raw value alone becomes the
        // framework metadata. The JS probes only run for non-light frameworks.
        if (string.IsNullOrEmpty(activityFromWebAppJsonRaw))
        {
            if (!domExtractorFramework.IsLight) {
                var frameworkRecord = await _jsRunner.GetFrameworkAsyncRecord(rootNode);
                metadata.Add(new KeyValuePair<string, string>("framework", frameworkRecord.Framework.ToString()));
                metadata.Add(new KeyValuePair<string, string>("framework_attribute", $"{framework.Type}:{framework.Variant}"));
                metadata.Add(new KeyValuePair<string, string>("framework_detection", _jsRunner.DetectKnownFramework(elementsResponse.Cache.Elements.ToArray(), rootNode)));
                metadata.Add(new KeyValuePair<string, string>("map", JsonConvert.SerializeObject(elementsResponse.Cache.Map, Formatting.None)));
            }
        }
        else
        {
            metadata.Add(new KeyValuePair<string, string>("framework", activityFromWebAppJsonRaw));
        }
        LogPerformanceSummary("Framework Detection Completed", stopwatch.ElapsedMilliseconds, executionSummaryBuilder);

        var anchor = indicateData.Anchor;
        var uiElement = elementsResponse.Cache.ConvertToLegacyElement2(
                anchor?.AnchorBase == AnchorBase.OutBound1 ||
                editorReferenceElement.TargetingType == AnchorType.OutBound);

        stopwatch.Restart();
        var mdRule = await _rulesManager.GetMdRulesAsync(framework.Type);
        Dictionary<HtmlDigest, StringList> mdRuleDictionary = null;
        StringList mdRuleList = null;

        // The rule-pack digest and version metadata are only produced for non-light frameworks.
        // For light frameworks the dictionary and list stay null in the layout record.
        if (!domExtractorFramework.IsLight) {
            var application = new ApplicationString(activityFromWebAppJsonRaw ?? framework.Type.ToString());
            mdRuleDictionary = mdRule.RuleEngine.MemeDict;
            mdRuleList = uiElement.GetHtmlDigest().GetTextList();
            var itemListDigestJson = mdRule.RuleEngine.GetMemeListDigestJson(application, mdRuleList); 
            metadata.Add(new KeyValuePair<string, string>("item_list_digest", itemListDigestJson.ToString()));
            metadata.Add(new KeyValuePair<string, string>("rulePackVersion", mdRule.RulePackVersion)); 
            metadata.Add(new KeyValuePair<string, string>("rulePackMd5", mdRule.RulePackMd5));
            metadata.Add(new KeyValuePair<string, string>("mdRuleVersion", mdRule.RuleFileVersion));
            // The MD-rule MD5 entry is filled from RulePackMd5, the same value as rulePackMd5.
            metadata.Add(new KeyValuePair<string, string>("mdRuleMd5", mdRule.RulePackMd5));
        }
        LogPerformanceSummary("Rules Manager Completed", stopwatch.ElapsedMilliseconds, executionSummaryBuilder);

        _logger.Debug?.Write($"FINAL METADATA:");
        foreach (var m in metadata)
            _logger.Debug?.Write($"   {m.Key} = {m.Value}");

        var fileRecordList = new List<DocumentObjectRecord>();
        stopwatch.Restart();
        
        Schema schema; 

        VariantItem variantItem = new() {
            Config = framework.Type.ToString(),
            Index = (uint)(framework.Variant),
        };

        // When the JS probe reports Unknown with variant 0 but the application is MFC, the type is
        // promoted to Mfc. This happens after variantItem is built, so variantItem keeps the
        // Unknown config while the title, app type and framework string use Mfc.
        if (framework.Type is DOMFrameworkType.Unknown &&
            framework.Variant == 0 &&
            domExtractorFramework.FrameworkType == ApplicationType.MFC &&
            request is { IndicateData: not null })
            framework.Type = DOMFrameworkType.Mfc;

        var jsonRaw = uiElement.ToString(Formatting.Indented);

        schema = new Schema {
            Title = activityFromWebAppJsonRaw ?? framework.Type.ToString(),
            AppType = framework.Type.ToUIFrameworkTypeString(),
            VariantInfo = new() { variantItem },
            AppFramework = $"{framework.Type}:{framework.Variant}",
            Variants = new[] { variantItem },
            VariantId = (uint?)(framework.Variant),
            Layouts = new[] {
                new LayoutRecord {
                    Id = Guid.NewGuid().ToString(),
                    Metadata = metadata.ToList(),
                    MDRule = mdRule,
                    MDRuleDictionary = mdRuleDictionary,
                    MDRuleList = mdRuleList,
                    BoundingRectangle =
                        new Rectangle2DRecord {
                            X = elementsResponse.Cache.RootElement.BoundingClientWindowBox.Left,
                            Y = elementsResponse.Cache.RootElement.BoundingClientWindowBox.Top,
                            Width = elementsResponse.Cache.RootElement.BoundingClientWindowBox.Width,
                            Height = elementsResponse.Cache.RootElement.BoundingClientWindowBox.Height
                        },
                    Data = JsonConvert.SerializeObject(elementsResponse.Cache,
                        new JsonSerializerSettings {
                            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                            ContractResolver = new ExcludeProxyPropertiesResolver(),
                            DefaultValueHandling = DefaultValueHandling.Ignore,
                        }),
                    DocumentObjects = fileRecordList,
                    IsDOMRawEnabled = uiElement != null
                }
            },
            JsonRaw = jsonRaw,
            SchemaDigest = uiElement.GetHtmlDigest(),
            Results = [],
            Batches = [
                new ElementRecord {
                    Batch = indicateData.Node.Screenshot(),
                    BatchSource = indicateData.Node.SearchIdentifier()
                }
            ],
        };

        // Results is initialised empty above, so the file extension is ensured before any result
        // record is added.
        schema.EnsureResultFileExtension();


        var fileVersion = "1.0";
        var associatedAnchorList = uiElement.GetAssociatedAnchors();
        schema.Results.Add(
            new AssociatedAnchorFileRecord(analysisRequest.FrameworkType) {
                Version = fileVersion,
                Document = JsonConvert.SerializeObject(associatedAnchorList)
            }
        );

        // Every associated anchor adds exactly one rule record. Anchors without a rule get an
        // empty document and the list of all anchors' cell values as their key-word digests.
        var outKeyWordDigestList = associatedAnchorList.Select(a => a.CellValue).ToList();
        foreach (var item in associatedAnchorList)
        {
            var rule = item.Rule;
            if (rule != null)
            {
                schema.Results.Add(
                    new RuleValueFileRecord() {
                        Version = fileVersion,
                        Document = rule.Rule,
                        DocumentMd5 = rule.RuleMd5,
                        KeyWordDigests = rule.KeyWordDigests
                    });
            }
            else
            {
                schema.Results.Add(
                    new RuleValueFileRecord() {
                        Version = fileVersion,
                        Document = "",
                        DocumentMd5 = "",
                        KeyWordDigests = JsonConvert.SerializeObject(outKeyWordDigestList)
                    });
            }
        }

        LogPerformanceSummary("Scheme Generation Completed", stopwatch.ElapsedMilliseconds, executionSummaryBuilder);
        
        _logger.Verbose?.Write("End get schema async");
        return schema;
    }

    /// <summary>
    /// A failure in the JS framework probe is logged and treated as framework None with variant 0,
    /// so extraction goes on instead of failing.
    /// </summary>
    private async Task<DOMFrameworkTypeWithVariant> TryGetFrameworkAsync(IUiNodeX rootNode) {
        try {
            return await _jsRunner.GetFrameworkAsync(rootNode);
        } catch (Exception ex) {
            _logger.Exception(ex);
            return new DOMFrameworkTypeWithVariant(DOMFrameworkType.None, 0);
        }
    }

    private async Task<IBrowserDebuggerScope?> AttachDebuggerAsync(
        ExtractDOMRequest request, IBrowserDebuggerScope? debuggerScope, CancellationToken token) {
        if (debuggerScope != null)
            await debuggerScope.AttachAsync(request.IndicateData.Node, token);

        return debuggerScope;
    }
    
    /// <summary>
    /// CV runs here only under the Always setting, when the request has no CV data yet, OCR is not
    /// explicitly off, and the CV service agrees to run. Any CV data already on the request is
    /// returned unchanged.
    /// </summary>
    private async Task<DOMCVData?> GetCVElementsAsync(
        ExtractDOMRequest request, DOMSettings settings, IDOMExtractorFramework domExtractorFramework,
        Task<IBrowserDebuggerScope?> debuggerAttachTask) {
        
        // If the CV setting is to always attempt CV, do it. If the setting is only to attempt the CV when the DOM
        // retrieval fails, do it hereafter.
        if (settings?.CVExtractionType is CVExtractionType.Always && request.CvData is null && 
            request.EnableOCR is not false && await _computerVisionService.ChooseToRunAsync(request, settings)) {
            _logger.Verbose?.Write("Get ui elements from CV");
            // No need to loop here anymore, because FindUiElementsAsync handles retries.
            request.CvData = await _computerVisionService.FindUiElementsAsync(request, settings);
        }

        return request.CvData;
    }

    private async Task<AnalysisResponse> GetElementsAsync(IUiNodeX rootNode, AnalysisRequest request, CancellationToken token) {
        var uiElements = request.DomTree.TraverseBreadthFirst(node => node.Element.Node).Select(node => node.Element).ToArray();
        var elementsCache = new DOMCache(uiElements);
        var clickableSet = new HashSet<WebElementData>();

        var useV3Pdf = request.IsFromAppV3;
        
        var createPdfMapT = Task.CompletedTask;
        var imageBytesRgb = Array.Empty<byte>();
        // This stays null unless the PDF task runs and assigns it, which is why the PDF path
        // checks for null before using it.
        IReadOnlyDictionary<string, IUiNodeX> xyToNodePdfMap = null!;
        
        var mustCreatePdfMap = request.CvData is { IsPdf: true, PageResult: not null };
        
        // PDF text and images are extracted on the thread pool while the DOM steps run. The image
        // bytes and the map are captured by the lambda and only read after createPdfMapT is
        // awaited.
        if (mustCreatePdfMap && !useV3Pdf)
        {
            createPdfMapT = Task.Run(async () => {
                _logger.Debug?.Write($"Get Images and Text in PDF request_elements.CvData_Base64_length:{request.CvData.Value.Screenshot.Length}");
                (imageBytesRgb, var document) =
                    await _pdfExtractorService.GetTextAndEmbeddedImages(request.CvData.Value.Screenshot, rootNode);
                xyToNodePdfMap =
                    await _pdfExtractorService.CreatePdfMap2(document, request.CvData.Value.PageResult.Value, imageBytesRgb);
            });
        }

        var mergeTextElementsTask = MergeTextElementsAsync(elementsCache, request);
        var ensureAnchorsAreValidTextElementsTask = Task.Run(() => EnsureAnchorsAreValidTextElements(elementsCache, request));
        var cleanInvisibleRelevantElementsTask = CleanInvisibleRelevantElementsByLayoutAsync(rootNode, elementsCache, request);

        AnalysisResponse processResponse = null!;

        // The three preparation tasks were started concurrently above and are awaited here before
        // any step that reads element types or ignore flags. Each later step depends on the state
        // the earlier ones leave, so reordering these calls changes the result.
        async Task processMapTask() {
            _logger.Verbose?.Write("processMapTask Start");
            
            await mergeTextElementsTask;
            // This task came from Task.Run, so it is joined with a blocking Wait that honours the
            // token. A cancelled token throws here instead of waiting.
            ensureAnchorsAreValidTextElementsTask.Wait(token);
            await cleanInvisibleRelevantElementsTask;
            _domTableExtractionService.GetTableElements(elementsCache, rootNode, request);
            _domTableExtractionService.EliminateEmptySpace(elementsCache);
            FillDateTimeType(elementsCache);
            _domDateTimeService.MergeDateGroup(elementsCache);
            _domDateGroupService.GetHeaders(elementsCache, request);
            _domExtractorRadioService.FillElementsGroup(elementsCache);
            _domExtractorValueService.FillNativeValue(elementsCache, request);
            _domClickPointInfoService.FillClickPointInfo(elementsCache, request);
            _jsRunner.CreateGroups2(elementsCache, request, clickableSet);
            _patternService.FillGroupElements(elementsCache, request);
            _domFrameworkService.DetectGroupElements(elementsCache);
            _domRelationsService.FillRelations(elementsCache, rootNode);
            await _domGeometricAutoAnchorService.CreateElementDynamicHash(elementsCache);
            _jsRunner.FillIgnoredByVisualArea(elementsCache, request);
            _jsRunner.FillDuplicatedTextAreas(elementsCache);
            _jsRunner.FillPositionInGrid(elementsCache);
            _jsRunner.CreateAnchorHints(elementsCache);
            _jsRunner.FillElementDOMContext(elementsCache);
            _domFrameworkService.FillSupportValidators(elementsCache);
            // The response is built last, from the cache after all the fill steps have run.
            processResponse = new AnalysisResponse(_domAnchor2Service.BuildResponse(elementsCache, request), elementsCache);
            _logger.Verbose?.Write("processMapTask End");
        }

        async Task processPdfMapTask() {
            _logger.Verbose?.Write("processPdfMapTask Start");

            // Awaiting the preparation tasks again is harmless because they have already completed
            // inside processMapTask. The PDF map task is only awaited here, after the DOM pipeline
            // has finished.
            await processMapTask();
            await mergeTextElementsTask;
            ensureAnchorsAreValidTextElementsTask.Wait(token);
            await cleanInvisibleRelevantElementsTask;
            await createPdfMapT;

            // When the PDF branch was skipped because the request came through V3, the map stays
            // null. In that case no PDF values are applied, and the DOM-only result stands.
            if (xyToNodePdfMap != null) {
                // PDF values change element content, so grouping, headers, hashing, visual-area
                // and anchor-hint steps are run a second time over the updated cache.
                _domExtractorValueService.FillPdfValue(xyToNodePdfMap, elementsCache);
                _patternService.FillGroupElements(elementsCache, request);
                _domDateGroupService.GetHeaders(elementsCache, request);
                _domFrameworkService.DetectGroupElements(elementsCache);
                await _domGeometricAutoAnchorService.CreateElementDynamicHash(elementsCache);
                _jsRunner.FillIgnoredByVisualArea(elementsCache, request);
                _jsRunner.CreateAnchorHints(elementsCache);
            }

            _logger.Verbose?.Write("processPdfMapTask End");
        }

        // Which path runs is fixed here. The PDF path runs the full DOM pipeline first and then
        // layers the PDF values on top, so both paths share the same task bodies.
        var processMapT = mustCreatePdfMap ? processPdfMapTask() : processMapTask();

        // This keeps a second reference to the same cache object, so the top-layer step below sees
        // every change made by the processing task.
        var elementsCacheAfterProcessPdfMap = elementsCache;

        await processMapT;

        // This one window name is matched exactly and gets the RDP properties step. Every other
        // window gets the external application value inserted instead.
        if (request.IndicateData.Node.Name == "Application share window for Desired Nexus Viewer")
        {
            _topLayerExtractorService.AddRdpPropertiesTest(elementsCacheAfterProcessPdfMap);
        }
        else
        {
            await _topLayerExtractorService.InsertExternalApplicationValue(elementsCacheAfterProcessPdfMap, rootNode);
        }

        return processResponse;
    }

    private static DOMTree CreateDOMTree(DOMRawUiNodeElement[] elements)
        => DOMTree.From(elements);

    /// <summary>
    /// This collects visible, non-relevant elements that have no inner text of their own. It does
    /// so only when every child can be merged; those children are then ignored and the parent's
    /// text is fetched. For a label used as an anchor, its non-relevant children are ignored and
    /// the label is left alone.
    /// </summary>
    private async Task MergeTextElementsAsync(DOMCache cache, AnalysisRequest request) {
        var toCollect = new HashSet<WebElementData>();
        cache.Elements.ForEach(e => {
            if (e.Node is null || e.IsHidden)
                return;

            if (e.IsLabelByTag() && e.IsUsedAsAnchor) {
                cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore());
                return;
            }

            if (IsRelevantElement(e, request))
                return;

            if (!string.IsNullOrWhiteSpace(e.InnerText))
                return;
            
            if (e.ContainsHiddenText)
                return;
            
            var children = cache.GetChildren(e, _ => true);
            if (children.Any(child => !CanMergeText(e, child, request)))
                return;
            
            children.ForEach(child => child.Ignore());
            toCollect.Add(e);
        });

        if (!toCollect.Any())
            return;

        // Visible inner text is fetched in one batch for all collected nodes. A node missing from
        // the result keeps its text and type.
        var texts = await _driverService.GetAttributeAsync<string>(
            toCollect.Where(e => e.Node is not null).Select(f => f.Node!),
            UiNodeAttribute.HtmlVisibleInnerText
        );

        toCollect.Where(e => e.Node is not null) .ForEach(e => {
            if (!texts.TryGetValue(e.Node!, out var text))
                return;
            
            e.InnerText = text;

            // The element becomes plain Text only when it is still not relevant and the fetched
            // text is valid.
            if (!IsRelevantElement(e, request) && e.HasValidText())
                e.ElementType = UIElementType.Text;
        });
    }

    /// <summary>
    /// Elements already used as anchors or already valid by tag are left as they are. If any
    /// visible child is relevant, the element is left untouched so that inputs are never swallowed
    /// into text.
    /// </summary>
    private void EnsureAnchorsAreValidTextElements(DOMCache cache, AnalysisRequest request) {
        // When we find numbers/dates by RegEx, we need to set them as valid_text elements, so we can insert them into the original dom-map
        cache.Elements.Where(e => e.InnerText is not null).ForEach(e => {
            if (e.IsLabelByTag() && e.IsUsedAsAnchor) {
                cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore());
                return;
            }

            // Skip if e has been marked as IsUsedAsAnchor
            if (e.IsUsedAsAnchor)
                return;
            
            if (e.IsValidTextElementByTag())
                return;
            
            // Inner text is used to find bidirectional anchor, thus we need to skip hidden text elements
            if (e.InnerText is not null && e.ContainsHiddenText)
                return;

            // Collect children
            var children = cache.GetChildren(e, child => child.ElementType is not (UIElementType.HiddenText or UIElementType.InvisibleText));
                
            // Relevant elements have already been checked in the merge text step
            // Skip if elements that we are merging are relevant elements.
            if (children.Any(child => IsRelevantElement(child, request)))
                return;
            
            // Ignore children
            children.ForEach(child => child.Ignore());
            
            // We change the element type of this element in order not to auto-collect their children later.
            // Which means, following, we wouldn't detect anchors that are children of this element.
            e.ElementType = e.IsValidTextElementByRegEx ? UIElementType.ValidText : UIElementType.Text;
        });
    }

    private async Task CleanInvisibleRelevantElementsByLayoutAsync(IUiNodeX? rootNode, DOMCache cache, AnalysisRequest request) {
        await _jsRunner.AppendElementLayoutAsync(rootNode, cache);
        // RE handle for label_by_tag, ignore its children
        cache.Elements.Where(e => e.IsLabelByTag() && e.IsUsedAsAnchor)
            .ForEach(e => cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore()));
        // Relevant elements that are valid text by tag but invisible by layout are demoted to
        // plain Text. The layout has to be appended first for the visibility check to work.
        cache.Elements.Where(e => e.IsValidTextElementByTag() && IsRelevantElement(e, request) && e.IsInvisible())
            .ForEach(e => e.ElementType = UIElementType.Text);
    }

    /// <summary>
    /// The three passes run in this order and each one only touches elements still lacking a type.
    /// That lets the by-children pass see the Day, Month and Year components set by the attribute
    /// pass.
    /// </summary>
    private void FillDateTimeType(DOMCache cache) {
        FillNativeInputDateTimeType(cache);
        FillDateTimeTypeByAttributes(cache);
        FillDateTimeTypeByChildren(cache);
    }

    private void FillNativeInputDateTimeType(DOMCache cache) {
        foreach (var e in cache.GetInputElements().Where(f => f.IsInputByTag() && f.DateTimeType == DateTimeType.None)) {
            if (e.ElementType is UIElementType.Select or UIElementType.CheckBox)
                continue;
            
            var dateTimeType = _domDateTimeService.GetNativeInputDateTimeType(e);
            if (dateTimeType is not DateTimeType.None)
                e.DateTimeType = dateTimeType;
        }
    }

    private void FillDateTimeTypeByAttributes(DOMCache cache) {
        // The attribute checks go from component type to class, then aria-controls, then parent
        // class. The first one that matches wins.
        foreach (var e in cache.GetInputElements().Where(f => f.DateTimeType == DateTimeType.None)) {
            if (e.ElementType is UIElementType.Select or UIElementType.CheckBox)
                continue;

            var componentType = _domDateTimeService.GeComponentTypeByAttributes(e); 
            if (componentType is not DateTimeComponentType.None) {
                e.DateTimeType = DateTimeType.Component;
                e.DateTimeComponentType = componentType;
                _logger.Debug?.Write($"FillDateTimeTypeByAttributes[GeComponentTypeByAttributes] ::: Set DateTimeComponentType={componentType} for element={e.ElementExtractionId}");
                continue;
            }

            var type = _domDateTimeService.GetDateTimeTypeByClass(e);
            if (type is not DateTimeType.None) {
                e.DateTimeType = type;
                _logger.Debug?.Write($"FillDateTimeTypeByAttributes[GetDateTimeTypeByClass] ::: Set DateTimeType={type} for element={e.ElementExtractionId}");
                continue;
            }

            type = _domDateTimeService.GetDateTimeTypeByAriaControls(cache, e);
            if (type is not DateTimeType.None) {
                e.DateTimeType = type;
                _logger.Debug?.Write($"FillDateTimeTypeByAttributes[GetDateTimeTypeByAriaControls] ::: Set DateTimeType={type} for element={e.ElementExtractionId}");
                continue;
            }
            
            type = _domDateTimeService.GetDateRangeByParentClass(cache, e);
            if (type is not DateTimeType.None) {
                e.DateTimeType = type;
                _logger.Debug?.Write($"FillDateTimeTypeByAttributes[GetDateRangeByParentClass] ::: Set DateTimeType={type} for element={e.ElementExtractionId}");
                continue;
            }
        }
    }

    private void FillDateTimeTypeByChildren(DOMCache cache) {
        // Form elements with no date type, or only a plain Date type, become a full Date when
        // their children hold Day, Month and Year components and exactly three inputs. For
        // example, three inputs for day, month and year, plus a separator text, qualify. A fourth
        // input blocks the match.
        foreach (var e in cache.GetInputElements().Where(f => f.DateTimeType is DateTimeType.None or DateTimeType.Date && f.ElementType == UIElementType.Form)) {
            if (e.ElementType is UIElementType.Select or UIElementType.CheckBox)
                continue;

            var children = cache.GetChildren(e, child => child.IsInputElement() || child.IsValidTextElement()).ToArray();
            if (children.Any(child => child.DateTimeType is DateTimeType.Component && child.DateTimeComponentType is DateTimeComponentType.Day) &&
                children.Any(child => child.DateTimeType is DateTimeType.Component && child.DateTimeComponentType is DateTimeComponentType.Month) &&
                children.Any(child => child.DateTimeType is DateTimeType.Component && child.DateTimeComponentType is DateTimeComponentType.Year) &&
                children.Count(child => child.IsInputElement()) == 3) {
                e.DateTimeType = DateTimeType.Date;
                e.DateTimeComponentType = DateTimeComponentType.None;
                e.DateFormat = _domDateTimeService.GetDateFormatFromChildren(children);
                e.InputValue = _domDateTimeService.GetDateValueFromChildren(children);
            }
        }
    }
}
