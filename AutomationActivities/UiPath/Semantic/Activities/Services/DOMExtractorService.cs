/*
 * Builds a DOM-based schema and reshapes the extracted element cache on the way. Both entry
 * points, GetSchemaAsync with caller-supplied settings and the overridden GetSchemaInternalAsync
 * with settings loaded from configuration, pass through GetSchemaThreadSafeAsync, which lets only
 * one extraction run at a time across every instance. The private helpers act on a DOMCache: they
 * fold child text into empty container elements, turn anchors into text elements, demote invisible
 * relevant elements, and classify date and time inputs in three ordered passes. Element state
 * changes through Ignore(), ElementType, InnerText and the date fields, so each pass sees what
 * earlier passes left.
 */
using UiPath.Semantic.Activities.Enums;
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
    /// Static and created lazily on first use, with a count of one, so all DOMExtractorService
    /// instances share one gate and extractions never overlap.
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
        // The logger is created from the factory under this type, so its entries are tagged with
        // DOMExtractorService.
        _logger = factory.Create<DOMExtractorService>();
    }

    /// <summary>
    /// Unlike the overridden GetSchemaInternalAsync, this path uses the settings it is given and
    /// runs PostProcessSchema on the result, which is null when cancellation arrives after the lock
    /// is taken.
    /// </summary>
    public async Task<Schema?> GetSchemaAsync(
        ExtractDOMRequest request, DOMSettings settings, CancellationToken token) {
        var schema = await GetSchemaThreadSafeAsync(request, settings, token);
        PostProcessSchema(schema);
        return schema;
    }

    /// <summary>
    /// Reads the configuration for the indicated target and uses its DOMExtractor settings; the
    /// schema returned here is not post-processed.
    /// </summary>
    protected override async Task<Schema?> GetSchemaInternalAsync(ExtractDOMRequest request, CancellationToken token) {
        _logger.Verbose?.Write("Begin get schema async");
        var config = await _applicationConfigProvider.GetConfiguration(request.IndicateData);
        return await GetSchemaThreadSafeAsync(request, config.DOMExtractor, token);
    }
    
    /// <summary>
    /// The wait sits outside the try, so if the token cancels it, SemaphoreSlim throws
    /// OperationCanceledException and the finally never releases a slot that was never taken.
    /// </summary>
    private async Task<Schema?> GetSchemaThreadSafeAsync(
        ExtractDOMRequest request, DOMSettings settings, CancellationToken token) {
        // Wait async until the semaphore is acquired
        await s_extractionSemaphore.Value.WaitAsync(token);
        try {
            // Cancellation that arrives after the slot is acquired returns null instead of
            // throwing.
            if (token.IsCancellationRequested)
                return null;
            
            return await GetSchemaInternalAsync(request, settings, token);
        } finally {
            // Releasing in finally keeps an exception from holding the only slot, which would
            // block every later extraction.
            s_extractionSemaphore.Value.Release();
        }
    }
    
    /// <summary>
    /// Writes the step to the debug log and appends it to the running summary; for example, message
    /// "Merge" and 42 append " | Merge 42ms".
    /// </summary>
    private void LogPerformanceSummary(string message, long elapsedMilliseconds, System.Text.StringBuilder summaryBuilder) {
        _logger.Debug?.Write($"{message} [ExecutionTime={elapsedMilliseconds}ms]");
        summaryBuilder.Append($" | {message} {elapsedMilliseconds}ms");
    }
    
    /// <summary>
    /// Framework detection is best effort: any exception is logged and the result falls back to
    /// DOMFrameworkType.None with variant 0, so the extraction continues.
    /// </summary>
    private async Task<DOMFrameworkTypeWithVariant> TryGetFrameworkAsync(IUiNodeX rootNode) {
        try {
            return await _jsRunner.GetFrameworkAsync(rootNode);
        } catch (Exception ex) {
            _logger.Exception(ex);
            return new DOMFrameworkTypeWithVariant(DOMFrameworkType.None, 0);
        }
    }

    /// <summary>
    /// Attaches only when a scope exists and hands back the same scope, so callers can pass a null
    /// scope through unchanged.
    /// </summary>
    private async Task<IBrowserDebuggerScope?> AttachDebuggerAsync(
        ExtractDOMRequest request, IBrowserDebuggerScope? debuggerScope, CancellationToken token) {
        if (debuggerScope != null)
            await debuggerScope.AttachAsync(request.IndicateData.Node, token);

        return debuggerScope;
    }
    
    private static DOMTree CreateDOMTree(DOMRawUiNodeElement[] elements)
        => DOMTree.From(elements);

    /// <summary>
    /// First pass queues empty, visible, non-relevant elements whose children can all be merged and
    /// marks those children ignored. One batched driver call then fetches the visible inner text of
    /// every queued node, and each element that receives text becomes Text when it is not relevant
    /// and its text is valid.
    /// </summary>
    private async Task MergeTextElementsAsync(DOMCache cache, AnalysisRequest request) {
        var toCollect = new HashSet<WebElementData>();
        cache.Elements.ForEach(e => {
            if (e.Node is null || e.IsHidden)
                return;

            // A label used as an anchor absorbs its non-relevant children; relevant children stay
            // separate, and the label itself is never queued.
            if (e.IsLabelByTag() && e.IsUsedAsAnchor) {
                cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore());
                return;
            }

            if (IsRelevantElement(e, request))
                return;

            // Only elements without their own text are candidates; text that is already present is
            // kept as it is.
            if (!string.IsNullOrWhiteSpace(e.InnerText))
                return;
            
            if (e.ContainsHiddenText)
                return;
            
            var children = cache.GetChildren(e, _ => true);
            // One child that cannot be merged vetoes the whole element. An element with no
            // children passes this check, because Any over an empty set is false, and is still
            // queued.
            if (children.Any(child => !CanMergeText(e, child, request)))
                return;
            
            children.ForEach(child => child.Ignore());
            toCollect.Add(e);
        });

        // Skips the driver round trip when nothing was queued.
        if (!toCollect.Any())
            return;

        // One call for all queued nodes; the result is looked up per node below.
        var texts = await _driverService.GetAttributeAsync<string>(
            toCollect.Where(e => e.Node is not null).Select(f => f.Node!),
            UiNodeAttribute.HtmlVisibleInnerText
        );

        toCollect.Where(e => e.Node is not null) .ForEach(e => {
            // A node missing from the result keeps its old text and type, although its children
            // were already ignored in the first pass.
            if (!texts.TryGetValue(e.Node!, out var text))
                return;
            
            e.InnerText = text;

            if (!IsRelevantElement(e, request) && e.HasValidText())
                e.ElementType = UIElementType.Text;
        });
    }

    private void EnsureAnchorsAreValidTextElements(DOMCache cache, AnalysisRequest request) {
        // When we find numbers/dates by RegEx, we need to set them as valid_text elements, so we can insert them into the original dom-map
        cache.Elements.Where(e => e.InnerText is not null).ForEach(e => {
            // Same label-anchor rule as in MergeTextElementsAsync, applied again because this pass
            // may run over elements the merge step did not change.
            if (e.IsLabelByTag() && e.IsUsedAsAnchor) {
                cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore());
                return;
            }

            // Skip if e has been marked as IsUsedAsAnchor
            if (e.IsUsedAsAnchor)
                return;
            
            // Elements that are already valid text by tag keep their type and their children.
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

    /// <summary>
    /// Layout data is appended to the cache first so that the visibility check below has it to work
    /// with.
    /// </summary>
    private async Task CleanInvisibleRelevantElementsByLayoutAsync(IUiNodeX? rootNode, DOMCache cache, AnalysisRequest request) {
        await _jsRunner.AppendElementLayoutAsync(rootNode, cache);
        // RE handle for label_by_tag, ignore its children
        cache.Elements.Where(e => e.IsLabelByTag() && e.IsUsedAsAnchor)
            .ForEach(e => cache.GetChildren(e, child => !IsRelevantElement(child, request)).ForEach(child => child.Ignore()));
        // A valid-text element that is relevant but invisible is demoted to plain Text.
        cache.Elements.Where(e => e.IsValidTextElementByTag() && IsRelevantElement(e, request) && e.IsInvisible())
            .ForEach(e => e.ElementType = UIElementType.Text);
    }

    /// <summary>
    /// The order matters: the children pass can only find a Day, Month and Year trio after the
    /// attribute pass has marked those children as Component.
    /// </summary>
    private void FillDateTimeType(DOMCache cache) {
        FillNativeInputDateTimeType(cache);
        FillDateTimeTypeByAttributes(cache);
        FillDateTimeTypeByChildren(cache);
    }

    private void FillNativeInputDateTimeType(DOMCache cache) {
        // Only native input tags that have no date type yet are checked; selects and checkboxes
        // are skipped.
        foreach (var e in cache.GetInputElements().Where(f => f.IsInputByTag() && f.DateTimeType == DateTimeType.None)) {
            if (e.ElementType is UIElementType.Select or UIElementType.CheckBox)
                continue;
            
            var dateTimeType = _domDateTimeService.GetNativeInputDateTimeType(e);
            if (dateTimeType is not DateTimeType.None)
                e.DateTimeType = dateTimeType;
        }
    }

    private void FillDateTimeTypeByAttributes(DOMCache cache) {
        // Four detectors run in turn and the first one that finds a type wins; continue stops the
        // rest. Only the component detector sets DateTimeComponentType, and it also sets
        // DateTimeType to Component.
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
        // The is pattern binds tighter than &&, so the filter reads as (None or Date) and
        // ElementType Form; a form already typed Date is checked again so that its format and
        // value come from its children.
        foreach (var e in cache.GetInputElements().Where(f => f.DateTimeType is DateTimeType.None or DateTimeType.Date && f.ElementType == UIElementType.Form)) {
            if (e.ElementType is UIElementType.Select or UIElementType.CheckBox)
                continue;

            // Text children are kept so that the format and value helpers see them, but they do
            // not count toward the input total checked below.
            var children = cache.GetChildren(e, child => child.IsInputElement() || child.IsValidTextElement()).ToArray();
            // For example, a form holding Day, Month and Year inputs plus "/" text children
            // becomes a Date with its component reset. A fourth input, or a missing component,
            // leaves the form unchanged.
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
