/*
 * Wraps functions of the embedded SemaJs script as typed C# calls. Each method passes the
 * inherited RunJs a UI node, a script function name, an optional argument object and sometimes an
 * execution world, then returns the typed result. The calls cover DOM and attribute extraction,
 * focus, framework detection, NetSuite and SAP Fiori widgets, dropdown, mutation and calendar
 * detection, visibility and scrolling. Several calls form start, poll and stop groups. The class
 * keeps no fields, so whatever state those groups share lives in the page script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Services.Js;

namespace UiPath.Semantic.Activities.Services.Js
{
    /// <summary>
    /// Inherits RunJs, WaitForStablePositionAsync and DriverAsyncService from JsRunnerService, so
    /// every method here is a thin forwarding call plus, at most, a little post-processing.
    /// </summary>
    internal class SemaJsRunnerService : JsRunnerService, ISemaJsRunnerService
    {
        /// <summary>
        /// Fixes the base class's script source to EmbeddedResource.SemaJs, so every function name
        /// used below must exist in that script.
        /// </summary>
        public SemaJsRunnerService(IDriverAsyncService driverDriverAsyncService,
            IDriverCachedJsExecutorService driverCachedJsExecutor,
            IEmbeddedResourceService resourceService)
            : base(driverDriverAsyncService, driverCachedJsExecutor, resourceService, EmbeddedResource.SemaJs)
        {
        }

        public async Task<DOMWebData> SemanticExtractDataAsync(SemanticExtractDataRequest semanticDataRequest)
        {
            // FrameworkType is split into two keys: the enum cast to an int for frameworkId and
            // the variant passed separately as frameworkVariantId.
            return await RunJs<DOMWebData>(
                semanticDataRequest.RootNode,
                "extractData",
                new
                {
                    sessionId = semanticDataRequest.SessionId,
                    attributesToCollect = semanticDataRequest.AttributesToCollect,
                    isInIFrame = semanticDataRequest.IsInIFrame,
                    textElementsMaxLength = semanticDataRequest.TextElementsMaxLength,
                    rootElementId = semanticDataRequest.RootElementId,
                    frameworkId = (int)semanticDataRequest.FrameworkType.Type,
                    frameworkVariantId = semanticDataRequest.FrameworkType.Variant,
                    previousSessionId = semanticDataRequest.PreviousSessionId,
                    enableSessionHistory = semanticDataRequest.EnableSessionHistory,
                    enableTextNodes = semanticDataRequest.EnableTextNodes,
                });
        }

        public async Task<DOMWebAttributesData> SemanticExtractAttributesAsync(
            IUiNodeX rootNode,
            string sessionId,
            IDictionary<string, string[]> attributesForTagToCollect)
        {
            // The dictionary maps a tag name to the attribute names to read for that tag, and it
            // travels with the session id of the extraction it belongs to.
            return await RunJs<DOMWebAttributesData>(
                rootNode,
                "extractAttributes",
                new
                {
                    sessionId,
                    attributesForTagToCollect
                });
        }


        public Task<bool> HasAnimationAsync(IUiNodeX nodeX, DateTime animationStartTimeUTC)
        {
            // The "u" format string converts nothing; it writes the value as given with a trailing
            // Z. A local time would therefore reach the script mislabelled as UTC, so callers must
            // pass a UTC value.
            return RunJs<bool>(nodeX, "hasAnyAnimationRunning", new { animationStartTime = animationStartTimeUTC.ToString("u") });
        }

        public async Task RemoveFocusFromActiveElement(IUiNodeX node)
        {
            // The script returns nothing useful here, so object is used as the result type and the
            // value is dropped.
            await RunJs<object>(node, "removeFocusFromActiveElement");
        }

        public async Task<IUiNodeX> GetFocusTarget(IUiNodeX targetApp, IUiNodeX node)
        {
            // The script marks the element that would take focus and returns an id; the node is
            // then found again through a selector search.
            var selectorId = await RunJs<string>(node, "getFocusTargetElement");
#pragma warning disable CS0618
            // Obsolete warnings are silenced only around these two lookups. The frame parent is
            // preferred so that the search stays inside the node's iframe, and the top parent is
            // the fallback.
            var parent = await DriverAsyncService.GetFrameParentAsync(node)
                      ?? await DriverAsyncService.GetTopParentAsync(node);

#pragma warning restore CS0618
            // With neither parent found there is no scope to search, so null is returned before
            // any selector is built.
            if(parent == null)
            {
                return null;
            }
            // The script's id is placed in a webctrl selector; an id of 42 gives <webctrl id='42'
            // />.
            return await DriverAsyncService.FindFirstDescendantAsync(parent, $@"<webctrl id='{selectorId}' />", true);
        }

        public async Task<DOMFrameworkTypeWithVariant> GetFrameworkAsync(IUiNodeX node)
        {
            // Framework detection runs in the main world with no arguments; GetFrameworkAsync is
            // its only call here.
            return await RunJs<DOMFrameworkTypeWithVariant>(node, "detectFramework", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<WebInputInfo> GetFocusedInputInfo(IUiNodeX node)
        {
            return await RunJs<WebInputInfo>(node, "getFocusedInputInfo");
        }

        public async Task<DetectAutoAnchorResult> DetectAutoAnchor(IUiNodeX node, string id)
        {
            return await RunJs<DetectAutoAnchorResult>(node, "detectAutoAnchor", new { id, attribute = UiNodeAttribute.AutoAnchor.ToString() });
        }

        public async Task<NetSuitePopupDropdownState> GetNetSuitePopupDropdownState(IUiNodeX node)
        {
            // The NetSuite calls below all run in the main world; they differ only in the function
            // name and in an optional value, runId or column argument.
            return await RunJs<NetSuitePopupDropdownState>(node, "netSuiteExecutor.getPopupDropdownState", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<string[]> GetNetSuitePopupDropdownItems(IUiNodeX node, string runId)
        {
            return await RunJs<string[]>(node, "netSuiteExecutor.detectPopupDropdownItems", new { runId }, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<string[]> GetNetSuiteDropdownItems(IUiNodeX node)
        {
            return await RunJs<string[]>(node, "netSuiteExecutor.detectDropdownItems", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> SelectNetSuiteDropdownItem(IUiNodeX node, string value)
        {
            // The script result is read as a string and compared to exactly "true". Null, "True"
            // or any other text gives false, unlike the other NetSuite setters, which read a bool
            // directly.
            return await RunJs<string>(node, "netSuiteExecutor.selectDropdownItem", new { value }, UiInjectJsExecutionWorld.MainWorld) == "true";
        }

        public async Task<bool> SetNetSuiteRichTextValue(IUiNodeX node, string value)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.setRichTextValue", new { value }, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<string[]> GetNetSuiteMultiDropdownItems(IUiNodeX node)
        {
            return await RunJs<string[]>(node, "netSuiteExecutor.detectMultiDropdownItems", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<string> GetNetSuiteDateFormat(IUiNodeX node)
        {
            return await RunJs<string>(node, "netSuiteDetector.getDateFormat", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> SelectNetSuiteMultiDropdownItem(IUiNodeX node, string value)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.selectMultiDropdownItem", new { value }, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> InitializeNetSuiteTable(IUiNodeX node)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.initializeTable", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> InitializeNetSuiteTableCell(IUiNodeX node, string column)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.initializeTableCell", new { column }, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> SaveNetSuiteTableRow(IUiNodeX node)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.saveTableRow", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> IsNetSuiteTableChanged(IUiNodeX node)
        {
            return await RunJs<bool>(node, "netSuiteExecutor.isTableChanged", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public Task<bool> IsSapFioriBusy(IUiNodeX node)
        {
            // No world is passed here, so this call uses RunJs's default, unlike
            // IsSapFioriTableReady just below.
            return RunJs<bool>(node, "sapFioriExecutor.isBusy");
        }

        public Task<bool> IsSapFioriTableReady(IUiNodeX node)
        {
            return RunJs<bool>(node, "sapFioriExecutor.isTableReady", null, UiInjectJsExecutionWorld.MainWorld);
        }

        public Task<bool> ExecuteSAPFioriDatepicker(IUiNodeX node, JsDateTime jsDateTime)
        {
            // The JsDateTime object itself is the argument rather than being wrapped in an
            // anonymous object.
            return RunJs<bool>(node, "sapFioriExecutor.executeSAPFioriDatepicker", jsDateTime, UiInjectJsExecutionWorld.MainWorld);
        }

        public async Task<bool> MarkElement(IUiNodeX executingTableNode, bool markChildren = true)
        {
            // By default the whole subtree is marked; pass false to mark only the given node.
            return await RunJs<bool>(executingTableNode, "markElement", new { markChildren = markChildren });
        }

        public async Task<bool> MarkUpdateTableElements(IUiNodeX executingTableNode)
        {
            return await RunJs<bool>(executingTableNode, "markUpdateTableElements");
        }


        public async Task<TopLayerResult[]> GetTopLayerAsync(IUiNodeX rootNode, string sessionId, bool enableMainDialogExtraction, bool allowOnlySmallItemsExtraction = false, bool requestOnlyMainDialogs = false)
        {
            // All three switches go to detectTopLayer unchanged. allowOnlySmallItemsExtraction and
            // requestOnlyMainDialogs default to false.
            return await RunJs<TopLayerResult[]>(rootNode, "detectTopLayer", new { sessionId, enableMainDialogExtraction, allowOnlySmallItemsExtraction, requestOnlyMainDialogs });
        }

        public async Task<PopupResult[]> GetPopupOverNodeAsync(IUiNodeX coveredNode, string sessionId)
        {
            return await RunJs<PopupResult[]>(coveredNode, "detectPopupOverNode", new { sessionId });
        }


        public async Task<string> TryBeginWebSelect(IUiNodeX targetNode, bool useDetectionByLayout)
        {
            // The session id is created on the C# side so the caller holds it even though the
            // script returns only a bool.
            var sessionId = Guid.NewGuid().ToString();

            // The bool from StartDetection is awaited but never checked, so the generated id is
            // returned whatever the script reports.
            await RunJs<bool>(targetNode, "ariaDropdownDetector.StartDetection", new { sessionId = sessionId, useDetectionByLayout });

            return sessionId;
        }

        public async Task<WebSelectResult> TryEndWebSelect(IUiNodeX targetNode)
        {
            return await RunJs<WebSelectResult>(targetNode, "ariaDropdownDetector.EndDetection");
        }

        public async Task<bool> ShouldContinueWebSelect(IUiNodeX targetNode, bool detectedWebRequests)
        {
            // The flag is passed as a bare bool instead of a named property, the same as in
            // ShouldContinueWebDetection.
            return await RunJs<bool>(targetNode, "ariaDropdownDetector.ShouldContinueDetection", detectedWebRequests);
        }

        public async Task<string[]> GetDetectedItems(IUiNodeX targetNode)
        {
            return await RunJs<string[]>(targetNode, "ariaDropdownDetector.GetDetectedItems");
        }

        public async Task<WebEditableElementType> GetDropdownEditableElement(IUiNodeX targetNode)
        {
            return await RunJs<WebEditableElementType>(targetNode, "ariaDropdownDetector.GetDropdownEditableElement");
        }

        public async Task<bool> HasDropdownExpanded(IUiNodeX targetNode)
        {
            return await RunJs<bool>(targetNode, "ariaDropdownDetector.HasDropdownExpanded");
        }


        public async Task<bool> TryStartWebDetection(IUiNodeX targetNode)
        {
            // Mutation detection takes no session id. Start, continue and end address the script's
            // detector only through the target node.
            return await RunJs<bool>(targetNode, "mutationDetector.startDetection");
        }

        public async Task<bool> TryStopWebDetection(IUiNodeX targetNode)
        {
            return await RunJs<bool>(targetNode, "mutationDetector.endDetection");
        }

        public async Task<bool> ShouldContinueWebDetection(IUiNodeX targetNode, bool detectedWebRequests)
        {
            return await RunJs<bool>(targetNode, "mutationDetector.shouldContinueDetection", detectedWebRequests);
        }


        public async Task<ExpandedCalendarWidgetState> GetExpandedCalendarWidget(IUiNodeX targetNode, string sessionId)
        {
            // The caller's session id reaches the script under the key runId.
            return await RunJs<ExpandedCalendarWidgetState>(targetNode, "calendarDetector.getExpandedCalendarWidget", new { runId = sessionId });
        }

        public async Task<bool> TryDetectSlowRenderingYear(IUiNodeX targetNode)
        {
            return await RunJs<bool>(targetNode, "calendarDetector.tryDetectSlowRenderingYear");
        }

        public async Task StartWatchForChangesInCalendar(IUiNodeX targetNode)
        {
            // Start and stop await the script's bool and drop it. DidCalendarChange is the call
            // that reports what the watch saw.
            await RunJs<bool>(targetNode, "calendarDetector.startWatchForChangesInCalendar");
        }

        public async Task StopWatchForChangesInCalendar(IUiNodeX targetNode)
        {
            await RunJs<bool>(targetNode, "calendarDetector.stopWatchForChangesInCalendar");
        }

        public async Task<bool> DidCalendarChange(IUiNodeX targetNode)
        {
            return await RunJs<bool>(targetNode, "calendarDetector.didCalendarChange");
        }

        public async Task<string> GetInputDatepickerValue(IUiNodeX targetNode)
        {
            return await RunJs<string>(targetNode, "calendarDetector.getInputDatepickerValue");
        }

        public async Task<bool> IsElementVisibleInDocument(IUiNodeX targetNode)
        {
            return await RunJs<bool>(targetNode, "isVisibleElement");
        }

        public async Task<string[]> GetInvisibleElements(IUiNodeX targetNode, string sessionId, string[] elementExtractionIds)
        {
            return await RunJs<string[]>(targetNode, "getInvisibleElements", new { sessionId, elementExtractionIds });
        }

        /// <summary>
        /// Marks the elements of the cache that the page lays out out of sight as hidden.
        /// </summary>
        public async Task AppendElementLayoutAsync(IUiNodeX rootNode, DOMCache cache)
        {
            // Sends the extraction id of every cached element in one call, so a single script run
            // judges the layout of the whole cache.
            var invisibleIds = await GetInvisibleElements(rootNode, cache.SessionId, cache.Elements.Select(e => e.ElementExtractionId).ToArray());
            // A null reply is treated as an empty list, which leaves every element as it was.
            foreach (var id in invisibleIds ?? Array.Empty<string>())
            {
                // Ids that are not in ElementsByExtractionId are skipped. The method only ever
                // sets Hidden to 1 and never clears it.
                if (cache.ElementsByExtractionId.TryGetValue(id, out var element))
                {
                    element.Hidden = 1;
                }
            }
        }

        /// <summary>
        /// Returns the script's bool as is, with no waiting and no catching, unlike
        /// TryScrollIntoViewIfNeeded.
        /// </summary>
        public Task<bool> ScrollIntoViewIfNeeded(IUiNodeX targetNode) => RunJs<bool>(targetNode, "scrollIntoViewIfNeeded");

        public async Task<bool> TryScrollIntoViewIfNeeded(IUiNodeX targetNode)
        {
            try
            {
                // The script's result says whether a scroll happened. Only then does the method
                // wait for the element to stop moving, so later coordinate reads are not taken
                // mid-scroll.
                var scrolled = await ScrollIntoViewIfNeeded(targetNode);
                if(scrolled)
                {
                    // CancellationToken.None means this wait cannot be cancelled from here.
                    await WaitForStablePositionAsync(targetNode, CancellationToken.None);
                }

                return scrolled;
            }
            catch (Exception exception)
            {
                // Any failure, in the script call or in the wait, is traced and reported as false.
                // Callers therefore cannot tell an error apart from "no scroll needed".
                exception.Trace();
                return false;
            }
        }

        public async Task<PointInTarget> GetEmptyPointInTarget(IUiNodeX node, uint horizontalPoints, uint verticalPoints)
        {
            // The two counts go to the script as unsigned values, so they can never be negative.
            return await RunJs<PointInTarget>(node, "getPointInTargetToClick", new { horizontalPoints, verticalPoints });
        }

        public Task<bool[]> HasAnyClass(IUiNodeX node, string[] elementIds, string[] classList)
        {
            // Element ids and class names go to the script together, and its bool array comes back
            // unchanged.
            return RunJs<bool[]>(node, "hasAnyClass", new { elementIds, classList });
        }

        public async Task<string> GetOptionTextElementAsync(IUiNodeX node, string runId)
        {
            // The run id goes under the key runId, the same key that GetNetSuitePopupDropdownItems
            // uses.
            return await RunJs<string>(node, "ariaDropdownDetector.GetOptionTextElement", new { runId = runId });
        }
    }

    /// <summary>
    /// Receives detectTopLayer's results; each entry gives an element id with its tag and role.
    /// </summary>
    internal class TopLayerResult
    {
        public string Id { get; set; }
        public string Tag { get; set; }
        public string Role { get; set; }
    }

    /// <summary>
    /// Receives detectPopupOverNode's results; only the id of each popup is kept.
    /// </summary>
    internal class PopupResult
    {
        public string Id { get; set; }
    }

    internal class WebContextData
    {
        public string BrowserLocale { get; set; }

        /// <summary>
        /// The pinch zoom is held as a float, so fractional zoom factors such as 1.25 are kept.
        /// </summary>
        public float PinchZoom { get; set; }
    }
}
