/*
 * Classifies the web elements held in a shared DOMCache, picks the element that best stands for a
 * point found by computer vision, drops elements the page reports as invisible, and enriches
 * elements through an optional framework handler and a computer-vision analysis. Each step reads
 * and rewrites the same cache: the element list, its bounding rectangle and its relevant-element
 * sets. Framework features, given as flags, decide whether the handler or the built-in services do
 * control, table and field-state work. The CV step returns images and regions already shifted from
 * screenshot coordinates to absolute ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;

#nullable disable
#pragma warning disable CS1591

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Class DOMExtractorService.
    /// Implements the <see cref="T:UiPath.Semantic.Activities.Services.Contracts.IDOMExtractorService" />
    /// </summary>
    /// <seealso cref="T:UiPath.Semantic.Activities.Services.Contracts.IDOMExtractorService" />
    internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, Contracts.IDOMExtractorService, Contracts.IExtractor<ExtractDOMRequest>
    {
        /// <summary>
        /// Instruments the elements.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="request">The analysis request</param>
        private void InstrumentElements(DOMCache cache, AnalysisRequest request)
        {
            // Runs in two stages per element. If DOM typing succeeds, the type and its source are
            // stored. Then any element that IsRelevantElement rejects but that has valid text is
            // relabelled as Text, even when the first stage just gave it another type.
            cache.Elements.ForEach(e =>
            {
                if (TryGetElementTypeByDOM(cache, e, request, out var elementType, out var elementTypeSource))
                {
                    e.ElementType = elementType;
                    e.ElementTypeSource = elementTypeSource;
                    if (elementType == UIElementType.Button)
                    {
                        // The comparison ignores case, so "SUBMIT" also counts. Any other button
                        // Type leaves ButtonInfo as it was.
                        if ("submit".Equals(e.Type, StringComparison.OrdinalIgnoreCase))
                            e.ButtonInfo = new ButtonInfo() { Type = ButtonType.Submit };
                        else if ("reset".Equals(e.Type, StringComparison.OrdinalIgnoreCase))
                            e.ButtonInfo = new ButtonInfo() { Type = ButtonType.Reset };
                    }
                }

                // Relevant elements keep the type from the first stage, or their previous one.
                // Only the others can fall through to the Text rule.
                if (IsRelevantElement(e, request))
                    return;

                if (e.HasValidText())
                {
                    e.ElementType = UIElementType.Text;
                    e.ElementTypeSource = ElementTypeSource.DOM;
                }
            });
        }

        /// <summary>
        /// Filters the elements bounding rectangles.
        /// </summary>
        /// <param name="cache">The cache.</param>
        /// <param name="cvElType">Type of the cv element.</param>
        private void FilterElementsBoundingRectangles(DOMCache cache, UIElementType cvElType)
        {
            // The pool holds every element whose absolute region contains the CV center, hidden or
            // not; the list name does not limit it to hidden ones.
            var center = CVMatchHelper.GetCenterForDb(cache.StartingClientRegion);
            var hiddenElements = cache.Elements.Where(e =>
                e.AbsoluteRegion.Contains(center)).ToList();

            // These are hidden elements of the CV type with a DOM, framework or pattern source
            // that point to another node through IsRepresentedBy. Such a node can later stand in
            // for them during the walk.
            var representedElements = hiddenElements.Where(e =>
                e.IsHidden &&
                e.ElementType == cvElType &&
                e.ElementTypeSource.IsDOMOrFrameworkOrPatternBased() &&
                e.IsRepresentedBy != null).ToList();

            var visibleElements = hiddenElements.Where(e =>
                    e.ElementType == cvElType &&
                    !e.IsHidden &&
                    e.ElementTypeSource.IsDOMOrFrameworkOrPatternBased())
                .ToList();

            // A hidden represented element is preferred as the starting candidate, then the first
            // visible match. If both lists are empty, First throws InvalidOperationException.
            var candidate =
                representedElements.FirstOrDefault() ??
                visibleElements.First();

            // The visitor walks cache.Elements in SiblingAndParent mode, and the same mode is used
            // for every call. A null node ends the walk early.
            var iterator = new DOMUiNodeVisitor(cache.Elements);

            while (iterator.HasNext(DOMUiNodeVisitorMode.SiblingAndParent))
            {
                var node = iterator.GetNext(DOMUiNodeVisitorMode.SiblingAndParent);
                if (node == null)
                    break;

                // Hidden or zero-size nodes are skipped without ending the walk.
                if (IsHidden(node))
                    continue;

                // If the node is the representative of a hidden represented element, that hidden
                // element wins outright and the walk stops.
                if (representedElements.SingleOrDefault(n => n.IsRepresentedBy.NodeId.Equals(node.NodeId)) is { } represented)
                {
                    candidate = represented;
                    break;
                }

                // Nodes outside the visible set are skipped. For a Text node whose parent is also
                // visible, the parent is tested instead. The node replaces the candidate only if
                // its region both contains the candidate's and IsSimilar to it; the first one that
                // fails ends the walk. So the candidate can only grow outward through enclosing
                // elements of similar size.
                if (visibleElements.SingleOrDefault(n => n.NodeId.Equals(node.NodeId)) is not { } visible)
                    continue;

                // you can search for the text in the parent element
                if (visible.ElementType == UIElementType.Text &&
                    iterator.GetParentNode(DOMUiNodeVisitorMode.SiblingAndParent) is var parent &&
                    parent != null &&
                    visibleElements.Any(n => n.NodeId.Equals(parent.NodeId)))
                    visible = parent;

                // use Contains because the bounding rectangles are different between parent and child (e.g. select)
                if (visible.AbsoluteRegion is var visibleRegion &&
                    visibleRegion.Contains(candidate.AbsoluteRegion) &&
                    visibleRegion.IsSimilar(candidate.AbsoluteRegion))
                    candidate = visible;
                else
                    break;
            }

            // A framework attached to the cache gets the last word and may swap the candidate for
            // another element, using the same center point.
            if (cache.TryGetExtractorFramework(out var framework))
                candidate = framework.GetElementToRepresentCVMatch(cache, candidate, center);

            // The chosen region becomes the cache's reference rectangle for the steps below.
            cache.UIElementBoundingRectangle = candidate.AbsoluteRegion;

            // Elements whose region is similar to the candidate's at the 0.9 threshold become the
            // relevant children. The hidden ones among them are passed on separately as well.
            var elementsInBoundingRectangle = cache.Elements
                .Where(c =>
                    c.AbsoluteRegion.IsSimilar(candidate.AbsoluteRegion, 0.9)).ToList();

            cache.SetRelevantElements(
                childrenInBoundingRectangle: elementsInBoundingRectangle,
                hiddenInBoundingRectangle: elementsInBoundingRectangle.Where(c => c.IsHidden).ToArray());

            cache.SetSemanticContextElements();
        }

        /// <summary>
        /// An element out of sight: hidden, or laid out with no size.
        /// </summary>
        private static bool IsHidden(WebElementData element) => element.IsHidden || element.IsEmptySize;

        /// <summary>
        /// Removes the elements reported as invisible by the page.
        /// </summary>
        /// <param name="request">The analysis request</param>
        /// <param name="cache">The cache.</param>
        /// <param name="rootNode">The root node.</param>
        private async Task HandleInvisibleElements(AnalysisRequest request, DOMCache cache, IUiNodeX rootNode)
        {
            // Only relevant elements are sent to the page script, identified by extraction id
            // within the cache's session.
            var extractionIds = cache.Elements
                .Where(e => IsRelevantElement(e, request))
                .Select(e => e.ElementExtractionId)
                .ToArray();

            var invisibleIds = (await _jsRunner.GetInvisibleElements(rootNode, cache.SessionId, extractionIds)).ToSet();
            // If nothing is reported invisible, the cache is left untouched.
            if (invisibleIds.IsNullOrEmpty())
                return;

            // The removal works on a copy of the by-id map, and ids that are not in the map are
            // ignored by Remove. Elements is then rebuilt from the values that remain.
            var elements = new Dictionary<string, WebElementData>(cache.ElementsByExtractionId);
            invisibleIds.ForEach(id => elements.Remove(id));
            cache.Elements = elements.Select(e => e.Value).ToArray();
        }

        private static async Task SetFieldState(AnalysisRequest request, List<DOMRawUiNodeElement> extracted, CancellationToken token)
        {
            // Field states are requested only from a handler that reports the FieldValidation
            // feature. With no handler, or without that flag, the extracted elements keep their
            // states.
            if (request.FrameworkHandler is not { } h ||
                !h.GetFeatures().HasFlag(DOMExtractorFrameworkFeatures.FieldValidation))
                return;

            var result = await request.FrameworkHandler.GetFieldStateAsync(extracted, token);
            var elementStatesAsArray = result.ToArray();

            // Field states are matched to elements by position, so they are applied only when the
            // counts are equal. Otherwise no element is changed. A state of Unknown keeps the
            // element's current state.
            if (elementStatesAsArray.Length == extracted.Count)
                extracted.ForEachWithIndex((wd, idx) =>
                {
                    if (elementStatesAsArray[idx] != FieldState.Unknown)
                        wd.FieldState = elementStatesAsArray[idx];
                });
        }

        private static async Task ExtractFromFramework(DOMCache cache, AnalysisRequest request, CancellationToken token)
        {
            // With no handler nothing happens. A handler that lacks ExtractControls is also left
            // unused, and the cache keeps its elements as they are.
            if (request.FrameworkHandler == null)
                return;

            var domExtractorFramework = request.FrameworkHandler;
            var frameworkFeatures = domExtractorFramework.GetFeatures();
            if (frameworkFeatures.HasFlag(DOMExtractorFrameworkFeatures.ExtractControls))
                await domExtractorFramework.UpdateElementsAsync(
                    cache,
                    new DOMExtractorOptions { EnableFullExtraction = request.EnableFullExtraction },
                    token);
        }

        private async Task ExtractTables(DOMCache cache, AnalysisRequest request, CancellationToken token)
        {
            // Framework table extraction takes precedence when it is requested and supported, and
            // it is told whether CV tables are wanted too. Otherwise, if CV tables are requested,
            // the table service fills the cache and every element it marks as a table element is
            // retyped as Table. If neither applies, no tables are extracted.
            if (request.ExtractFrameworkTables &&
                request.FrameworkHandler is { } framework &&
                framework.GetFeatures().HasFlag(DOMExtractorFrameworkFeatures.ExtractTables))
            {
                await framework.ExtractTablesAsync(cache, request.ExtractCVTables, token);
            }
            else if (request.ExtractCVTables)
            {
                await _domTableExtractionService.CollectTablesByCVAsync(cache, token);
                cache.Elements.Where(e => e.IsTableElement()).ForEach(e => e.ElementType = UIElementType.Table);
            }
        }

        private async Task<DOMCVData> AddCVElements(
            DOMSettings settings,
            ExtractDOMRequest request,
            IDOMExtractorFramework domExtractorFramework,
            Task<IBrowserDebuggerScope> debuggerAttachTask)
        {
            // The result always carries the indicate image and its area, even when CV detection is
            // off and the method returns early.
            var indicateData = request.IndicateData;
            var res = new DOMCVData
            {
                ImageArea = indicateData.ImageArea,
                ImageBase64 = indicateData.ImageBase64,
            };

            if (!settings.EnableCVElementDetection || !request.EnableCVElementDetection)
                return res;

            // Once detection is enabled, a blank image or an empty area is an error rather than a
            // skip.
            if (string.IsNullOrWhiteSpace(res.ImageBase64) || res.ImageArea.IsEmpty)
                throw new DOMNoImageException();

            // The image location is the offset that turns screenshot-relative CV regions into
            // absolute ones.
            var offset = indicateData.ImageArea.Location;
            var frameworkFeatures =
                domExtractorFramework?.GetFeatures() ?? DOMExtractorFrameworkFeatures.ExtractDetails;

            // OCR text bounds are requested only when the framework features lack ExtractControls.
            // When no framework is given, the features default to ExtractDetails.
            var options = !frameworkFeatures.HasFlag(DOMExtractorFrameworkFeatures.ExtractControls)
                ? CvAnalysisType.TextBoundsFromOcr
                : CvAnalysisType.None;

            // CV table structure is added only when no framework extracts tables itself. Example:
            // a framework with both ExtractControls and ExtractTables leaves options at None, so
            // the method returns before any analysis.
            if (request.ExtractCVTables)
            {
                // NOTE: this might be wrong, but in this moment in legacy, FrameworkHandler means the datagrid
                // handler, so when we extract datagrids (force extracting tables too) we no longer extract tables
                // twice
                if (domExtractorFramework == null ||
                    !domExtractorFramework.GetFeatures().HasFlag(DOMExtractorFrameworkFeatures.ExtractTables))
                {
                    options |= CvAnalysisType.TableStructure;
                }
            }

            if (options == CvAnalysisType.None)
                return res;

            // The debugger attach task is awaited only here, when the request has no scope of its
            // own, and only after the early returns above.
            var computerVisionRequest = new SemaCvAnalysisRequest
            {
                IndicateElementData = indicateData,
                AnalysisType = options,
                DebuggerScope = request.DebuggerScope ?? await debuggerAttachTask,
            };

            // The analysis runs with CancellationToken.None, so it cannot be cancelled from here.
            var result = await _computerVisionService.GetAnalysisAsync(computerVisionRequest, CancellationToken.None);

            // Drawing and element output need OCR to have been requested and element data to have
            // come back. The first word entry is skipped, and only High-confidence elements are
            // drawn or kept.
            if (result?.CvElementData is { } cvData &&
                options.HasFlag(CvAnalysisType.TextBoundsFromOcr))
            {
                res.CVAnalysisImageBase64 = _imageDrawingService.DrawElements(
                    res.ImageBase64,
                    result.WordInfos?.Skip(1).Select(w => w.Area),
                    cvData.Where(e => e.ConfidenceType == VisionConfidenceType.High).Select(c => c.ClientRegion));

                // The screenshot save is started and not awaited, so its completion does not hold
                // up this method.
                _persistenceService.SaveScreenshotAsync(res.CVAnalysisImageBase64).DoNotAwait();

                // Each kept element's absolute region is its client region shifted by the image
                // location. Example: a client region at (10, 20) in an image located at (100, 50)
                // gives an absolute region at (110, 70).
                res.Elements = cvData.Where(e => e.ConfidenceType == VisionConfidenceType.High).Select(e =>
                {
                    var rect = e.ClientRegion;
                    rect.Offset(offset);
                    e.AbsoluteRegion = rect;

                    return e;
                }).ToArray();
            }

            // Tables are taken only when the analysis returned them. Each one goes through the
            // same offset by the image location before being stored in the result.
            if (result?.Tables is { } tables)
                res.Tables = tables.Select(table =>
                {
                    table.ClientRegion.Offset(offset);
                    table.AbsoluteRegion.Offset(offset);

                    return table;
                }).ToArray();

            return res;
        }
    }
}
