/*
 * Turns a web page into analysis elements, one layer at a time. GetElementsAsync can ask the
 * top-layer extractor for the page's top layers. When detection is off or finds none, it uses the
 * root node alone. It then waits for the request's debugger-attach task and runs
 * GetElementsFromTopLayerAsync on each layer in turn, merging the results. Each layer's ids start
 * one past the highest id already merged, and a layer tagged iframe is extracted as being in a
 * frame. ToRawElement converts each kept web element into the raw element the caller receives.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    private async Task<AnalysisResponse> GetElementsAsync(AnalysisRequest request, IUiNodeX rootNode, CancellationToken token)
    {
        // The stopwatch is restarted after each reported step, so each progress value is the time
        // of that step alone.
        var sw = Stopwatch.StartNew();
        var sessionId = request.SessionId;
        TopLayerExtractionResult[] topLayersToExtract = [new TopLayerExtractionResult(rootNode)];

        if (request.EnableTopLayerDetection)
        {
            var topLayerRequest = new TopLayerExtractionRequest(rootNode, sessionId, !request.EnableFullExtraction);
            var topLayers = await _topLayerExtractorService.ExtractTopLayers(topLayerRequest);
            ((IBaseLogger)_logger).Debug?.Write($"Found {topLayers.Length} top layers.");
            request.ProgressAction("GetTopLayerAsync", sw.ElapsedMilliseconds);
            sw.Restart();
            // An empty result keeps the single root-node layer, so the page is still extracted
            // once.
            if (topLayers.Length > 0)
                topLayersToExtract = topLayers;
        }

        // No layer is read until the debugger is attached, and this wait is reported even when
        // top-layer detection is off.
        await request.DebuggerAttachTask;
        request.ProgressAction("Attached debugger", sw.ElapsedMilliseconds);
        sw.Restart();
        var response = new AnalysisResponse();

        foreach (var topLayer in topLayersToExtract)
        {
            // With no elements yet, MaxOrDefault gives RootElementId - 1, so the first layer
            // starts at RootElementId. If the merged elements' highest id is 40, the next layer
            // starts at 41.
            var maxExistingElementId = response.Elements.MaxOrDefault(f => f.Id, request.RootElementId - 1);
            // The flag is reset from the request for each layer, so a frame found in one layer
            // does not carry into the next.
            var isInIFrame = request.IsInIFrame;
            if (topLayer.Tag is not null)
            {
                ((IBaseLogger)_logger).Debug?.Write($"Top layer found with tag={topLayer.Tag}, role={topLayer.Role} with sessionId={sessionId}");
                // The comparison ignores case, so both IFRAME and iframe mark the layer as framed.
                if ("iframe".Equals(topLayer.Tag, StringComparison.OrdinalIgnoreCase))
                    isInIFrame = true;
            }

            // The record copy leaves the caller's request unchanged; only the id base and frame
            // flag differ per layer.
            var context = request with
            {
                RootElementId = maxExistingElementId + 1,
                IsInIFrame = isInIFrame,
            };
            var singleTopLayerResponse = await GetElementsFromTopLayerAsync(rootNode, topLayer.Node, context, token);
            // The merged elements set the id base of the next layer.
            response = response.MergeWith(singleTopLayerResponse);
        }

        return response;
    }

    /// <summary>
    /// Extracts the elements of one layer of the page: the page reports its elements, which are
    /// placed and typed (by their tags, computer vision, known definitions, the framework and its
    /// patterns), have their tables, texts, dates, groups and anchors collected, and are cleaned
    /// down to the ones that matter before they become raw elements with ids from the request's
    /// root id on.
    /// </summary>
    private async Task<AnalysisResponse> GetElementsFromTopLayerAsync(IUiNodeX rootNode, IUiNodeX topLayerNode, AnalysisRequest request, CancellationToken token)
    {
        var webData = await ExtractElementsFromJsAsync(topLayerNode, request);
        // A null result, null elements or an empty array all end the layer early, still returning
        // the awaited CV data.
        if (webData?.Elements is not { Length: > 0 })
        {
            return new AnalysisResponse { CVData = await request.CVTask };
        }

        var cache = new DOMCache
        {
            SessionId = request.SessionId,
            Elements = webData.Elements,
            ExtractorFramework = request.FrameworkHandler,
        };
        // Definitions from the recovery cache, when present, are added to the cache before any
        // typing step runs.
        request.RecoveryCache?.ElementDefinitions?.ForEach(d => cache.AddElementDefinition(d));

        // The page marks each element it reports with its extraction id, by which the nodes of the
        // layer are matched to the elements to place them.
        var descendants = await _driverAsyncService.GetDescendantsAsync(topLayerNode,
            $"<webctrl {(string)UiNodeAttribute.DomExtractor}='{request.SessionId}_*' />", 0, token);
        // Absolute regions are filled before text nodes are positioned. The CV task is awaited
        // only afterwards, so it can finish while regions are being placed.
        await FillAbsoluteRegionAsync(cache, descendants);
        FillAbsolutePositionForTextNodes(cache);
        cache.CVData = await request.CVTask;

        // Each step below reads and updates the same cache in this order: typing first, then
        // tables and invisible elements, then text merging before anchors are checked.
        InstrumentElements(cache, request);
        FillElementTypeByDOM(cache, request);
        FillElementTypeByCV(cache, request);
        FillElementTypeByElementDefinition(cache, request);
        await ExtractFromFramework(cache, request, token);
        await FillElementByPatternsAsync(cache, request, topLayerNode, token);
        await ExtractTables(cache, request, token);
        await HandleInvisibleElements(request, cache, topLayerNode);

        await MergeTextElementsAsync(cache, request);
        EnsureAnchorsAreValidTextElements(cache, request);
        await CleanInvisibleRelevantElementsByLayoutAsync(topLayerNode, cache, request);
        FillGroupElements(cache);
        FillDateTimeType(cache);

        // Anchors, anchor-based image labels and type updates are computed only when auto anchors
        // are enabled.
        if (request.EnableAutoAnchors)
        {
            FillAutoAnchors(cache, request);
            FillAutoAnchorsForGroups(cache, request.Config);
            FillImageLabelText(cache, request.Config);
            UpdateElementTypeIfNeeded(cache, request);
        }

        _domClickPointInfoService.FillClickPoints(cache);
        FillRelevantContainers(cache, request);

        // Frames of ads and captchas are dropped; the other frames and the file inputs are kept as
        // they are.
        cache.Elements.Where(e => IsIgnorableIFrame(request, e)).ForEach(e => e.Ignore());
        // These frames and file inputs are passed to CleanElements and added back after it. This
        // happens even if cleaning drops them from cache.Elements.
        var iframes = cache.Elements.Where(e => !e.IsIgnored && (e.IsIFrameByTag() || e.IsInputFile())).ToArray();
        CleanElements(cache, iframes, request);

        // Distinct removes the copies still in the cache, while the ignored and represented-by
        // filters apply to every element, frames included.
        var kept = cache.Elements.Concat(iframes).Distinct().Where(e => !e.IsIgnored && e.IsRepresentedBy is null).ToList();
        // Anchor descriptors resolve their target elements through this map, so it must hold every
        // kept element before any anchor is converted.
        var rawByWebElement = kept.ToDictionary(e => e, e => ToRawElement(e, webData.WebContext));
        foreach (var pair in rawByWebElement)
        {
            var element = pair.Key;
            // A missing anchor list counts as empty. The main anchor is excluded here and added
            // separately with the true flag.
            var anchors = (element.AutoAnchors ?? Array.Empty<DOMAutoAnchor>())
                .Where(a => a != element.MainAutoAnchor)
                .Select(a => a.ToAutoAnchorDescriptor(element.ElementType, rawByWebElement, false))
                .ToList();
            pair.Value.Anchors = anchors;
            if (element.MainAutoAnchor is { } mainAnchor)
            {
                pair.Value.AddMainAnchor(mainAnchor.ToAutoAnchorDescriptor(element.ElementType, rawByWebElement, true));
            }

            FillAttributes(pair.Value, element, request.WebAttributes);
        }

        var extracted = rawByWebElement.Values.ToList();
        // Kept elements now point at kept parents only, so the ids are given over the cleaned tree.
        cache.Elements = kept.ToArray();
        // Ids are given from the request's root id, which GetElementsAsync sets past the elements
        // of earlier layers.
        FillIdAndParentId(cache, extracted, request.RootElementId);
        // Field state is read only when enabled, and only after ids are assigned.
        if (request.EnableFieldStateExtraction)
        {
            await SetFieldState(request, extracted, token);
        }

        // ElementDefinitions stays null when the cache holds none.
        return new AnalysisResponse
        {
            Elements = extracted.ToArray(),
            ElementDefinitions = cache.ElementDefinitions?.ToArray(),
            CVData = cache.CVData
        };
    }

    private DOMRawUiNodeElement ToRawElement(WebElementData element, WebContextData webContext)
    {
        var raw = new DOMRawUiNodeElement
        {
            DOMElement = element,
            WebContextData = webContext,
            Node = element.Node,
            Area = element.AbsoluteRegion,
            ElementType = element.ElementType,
            ElementTypeSource = element.ElementTypeSource,
            Text = GetText(element),
            Value = element.InputValue,
            ClickPointInfo = element.ClickPointInfo,
            ButtonInfo = element.ButtonInfo,
            FrameworkInfo = element.FrameworkInfo,
            FrameworkVariant = (uint)element.FrameworkVariant,
            IsTextNode = element.IsTextNode,
            WasExtractedInPreviousSession = element.WasExtractedInPreviousSession,
            Anchors = Array.Empty<AutoAnchorDescriptor>(),
        };

        // Date info is built only for elements with a date type. Other elements leave DateTimeInfo
        // unset.
        if (element.DateTimeType != DateTimeType.None)
        {
            raw.DateTimeInfo = new DateTimeInfo(element.DateTimeType, element.DateTimeComponentType,
                _domDateTimeService.GetDateFormat(element, webContext), element.IsDateFormatRequired, element.MaxDate, element.MinDate);
        }

        return raw;
    }
}
