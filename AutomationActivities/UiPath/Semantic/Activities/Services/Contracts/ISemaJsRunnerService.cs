using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface ISemaJsRunnerService
{
    Task<DOMWebData> SemanticExtractDataAsync(SemanticExtractDataRequest semanticDataRequest);
    /// <summary>
    /// The dictionary maps a string key to an array of strings to collect under it.
    /// </summary>
    Task<DOMWebAttributesData> SemanticExtractAttributesAsync( IUiNodeX rootNode, string sessionId, IDictionary<string, string[]> attributesForTagToCollect);
    /// <summary>
    /// The start time is expected in UTC, as the parameter name states.
    /// </summary>
    Task<bool> HasAnimationAsync(IUiNodeX nodeX, DateTime animationStartTimeUTC);
    Task RemoveFocusFromActiveElement(IUiNodeX node);
    Task<IUiNodeX> GetFocusTarget(IUiNodeX targetApp, IUiNodeX node);
    Task<DOMFrameworkTypeWithVariant> GetFrameworkAsync(IUiNodeX node);
    Task<WebInputInfo> GetFocusedInputInfo(IUiNodeX node);
    /// <summary>
    /// Finds the label or attribute that names the element, and tags a found label with the id.
    /// </summary>
    Task<DetectAutoAnchorResult> DetectAutoAnchor(IUiNodeX node, string id);
    Task<NetSuitePopupDropdownState> GetNetSuitePopupDropdownState(IUiNodeX node);
    Task<string[]> GetNetSuitePopupDropdownItems(IUiNodeX node, string runId);
    Task<string[]> GetNetSuiteDropdownItems(IUiNodeX node);
    Task<bool> SelectNetSuiteDropdownItem(IUiNodeX node, string value);
    Task<bool> SetNetSuiteRichTextValue(IUiNodeX node, string value);
    Task<string[]> GetNetSuiteMultiDropdownItems(IUiNodeX node);
    Task<string> GetNetSuiteDateFormat(IUiNodeX node);
    Task<bool> SelectNetSuiteMultiDropdownItem(IUiNodeX node, string value);
    Task<bool> InitializeNetSuiteTable(IUiNodeX node);
    Task<bool> InitializeNetSuiteTableCell(IUiNodeX node, string column);
    Task<bool> SaveNetSuiteTableRow(IUiNodeX node);
    Task<bool> IsNetSuiteTableChanged(IUiNodeX node);
    Task<bool> IsSapFioriBusy(IUiNodeX node);
    Task<bool> IsSapFioriTableReady(IUiNodeX node);
    Task<bool> ExecuteSAPFioriDatepicker(IUiNodeX node, JsDateTime jsDateTime);
    /// <summary>
    /// markChildren defaults to true.
    /// </summary>
    Task<bool> MarkElement(IUiNodeX executingTableNode, bool markChildren = true);
    Task<bool> MarkUpdateTableElements(IUiNodeX executingTableNode);
    /// <summary>
    /// The three optional flags all default to false.
    /// </summary>
    Task<TopLayerResult[]> GetTopLayerAsync(IUiNodeX rootNode, string sessionId, bool enableMainDialogExtraction, bool allowOnlySmallItemsExtraction = false, bool requestOnlyMainDialogs = false);
    Task<PopupResult[]> GetPopupOverNodeAsync(IUiNodeX coveredNode, string sessionId);
    /// <summary>
    /// Begin returns a string, and End on the same target returns the result.
    /// </summary>
    Task<string> TryBeginWebSelect(IUiNodeX targetNode, bool useDetectionByLayout);
    Task<WebSelectResult> TryEndWebSelect(IUiNodeX targetNode);
    Task<bool> ShouldContinueWebSelect(IUiNodeX targetNode, bool detectedWebRequests);
    Task<string[]> GetDetectedItems(IUiNodeX targetNode);
    Task<WebEditableElementType> GetDropdownEditableElement(IUiNodeX targetNode);
    Task<bool> HasDropdownExpanded(IUiNodeX targetNode);
    /// <summary>
    /// Start and stop calls on the same target come in pairs; ShouldContinueWebDetection sits
    /// between them.
    /// </summary>
    Task<bool> TryStartWebDetection(IUiNodeX targetNode);
    Task<bool> TryStopWebDetection(IUiNodeX targetNode);
    Task<bool> ShouldContinueWebDetection(IUiNodeX targetNode, bool detectedWebRequests);
    Task<ExpandedCalendarWidgetState> GetExpandedCalendarWidget(IUiNodeX targetNode, string sessionId);
    Task<bool> TryDetectSlowRenderingYear(IUiNodeX targetNode);
    /// <summary>
    /// Start and stop watching surround DidCalendarChange on the same target.
    /// </summary>
    Task StartWatchForChangesInCalendar(IUiNodeX targetNode);
    Task StopWatchForChangesInCalendar(IUiNodeX targetNode);
    Task<bool> DidCalendarChange(IUiNodeX targetNode);
    Task<string> GetInputDatepickerValue(IUiNodeX targetNode);
    Task<bool> IsElementVisibleInDocument(IUiNodeX targetNode);
    Task<string[]> GetInvisibleElements(IUiNodeX targetNode, string sessionId, string[] elementExtractionIds);
    Task AppendElementLayoutAsync(IUiNodeX rootNode, DOMCache cache);
    Task<bool> ScrollIntoViewIfNeeded(IUiNodeX targetNode);
    /// <summary>
    /// Two scroll variants exist, one named with Try.
    /// </summary>
    Task<bool> TryScrollIntoViewIfNeeded(IUiNodeX targetNode);
    /// <summary>
    /// Both point counts are unsigned, so negative counts cannot be passed.
    /// </summary>
    Task<PointInTarget> GetEmptyPointInTarget(IUiNodeX node, uint horizontalPoints, uint verticalPoints);
    /// <summary>
    /// Returns an array of flags rather than a single answer.
    /// </summary>
    Task<bool[]> HasAnyClass(IUiNodeX node, string[] elementIds, string[] classList);
    Task<string> GetOptionTextElementAsync(IUiNodeX node, string runId);
}
