/*
 * Collects the message-type strings used in UIAMessage traffic with the web selection screens:
 * requests, a response, events, commands and one query. Each value is a dot-separated name whose
 * last segment gives its kind, and the extract-data values add an extractData segment. When one of
 * these strings is used as a message type, CommunicationChannel looks up its handler by that exact
 * string, so a changed value no longer reaches the handler registered under the old text.
 */
namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Constants;

/// <summary>
/// Request types you can use in the Payload field of <see cref="UiPath.Studio.Activities.Api.Models.UIAMessage"/>
/// </summary>
internal static class RequestTypes
{
    /// <summary>
    /// Paired with SelectNodeResponse below: the two share the selectNode stem and differ only in
    /// the kind segment.
    /// </summary>
    public const string SelectNodeRequest = "selectNode.request";

    public const string SelectNodeResponse = "selectNode.response";

    public const string IsInViewRequest = "isInView.request";
        
    /// <summary>
    /// The constant is named a command, but its value is verifyVersion.request, and that request
    /// form is what appears in messages.
    /// </summary>
    public const string VerifyVersionCommand = "verifyVersion.request";

    /// <summary>
    /// Input events: this keyboard event, then mouse move, click and out events below, each of the
    /// .event kind.
    /// </summary>
    public const string KeyPressEvent = "keyPress.event";

    public const string MouseMoveEvent = "mouseMove.event";
    public const string MouseClickEvent = "mouseClick.event";
    public const string MouseOutEvent = "mouseOut.event";

    /// <summary>
    /// Scrolling is reported as its own event, separate from the mouse events above.
    /// </summary>
    public const string ScrollEvent = "scroll.event";
    
    // commands
    
    public const string UpdateHighlightsCommand = "updateHighlights.command";

    /// <summary>
    /// The drawing area update stands alone, while the offset-point and region-selection values
    /// that follow come in start and end pairs.
    /// </summary>
    public const string UpdateDrawingAreaCommand = "updateDrawingArea.command";

    public const string StartOffsetPointDragCommand = "startOffsetPointDrag.command";

    public const string EndOffsetPointDragCommand = "endOffsetPointDrag.command";

    /// <summary>
    /// The value reads startRegionSelectionDrag, which is longer than the constant name;
    /// EndRegionSelectionCommand follows the same pattern with endRegionSelectionDrag.
    /// </summary>
    public const string StartRegionSelectionCommand = "startRegionSelectionDrag.command";

    public const string EndRegionSelectionCommand = "endRegionSelectionDrag.command";

    /// <summary>
    /// This update value, between the region-selection start and end, has no Drag in it:
    /// updateRegionSelection.command.
    /// </summary>
    public const string UpdateRegionSelectionCommand = "updateRegionSelection.command";

    public const string SimulateClickCommand = "simulateClick.command";

    /// <summary>
    /// The value is nopHighlights.command, a different stem from the constant name, so text
    /// searches must use that string.
    /// </summary>
    public const string NothingToUpdateCommand = "nopHighlights.command";

    /// <summary>
    /// The show and hide toast commands form a pair; a toast closing is reported by the separate
    /// closeToast event.
    /// </summary>
    public const string ShowToastCommand = "showToast.command";

    public const string HideToastCommand = "hideToast.command";
    
    // events

    public const string CloseToastEvent = "closeToast.event";
    
    /// <summary>
    /// Three commands for the selection helper window, hide, minimize and maximize, each with its
    /// own value.
    /// </summary>
    public const string HideSelectionHelperCommand = "hideSelectionHelper.command";
    public const string MinimizeSelectionHelperCommand = "minimizeSelectionHelper.command";
    public const string MaximizeSelectionHelperCommand = "maximizeSelectionHelper.command";

    /// <summary>
    /// Hides highlights, next to the update and nop highlight commands above.
    /// </summary>
    public const string HideHighlightsCommand = "hideHighlights.command";

    public const string ShowMessageCommand = "showMessage.command";

    public const string ShowNotificationCommand = "showNotification.command";

    // Selectors
        
    public const string ExpandTargetCommand = "expandTarget.command";
    /// <summary>
    /// Renaming an activity is reported as a begin event and a matching end event.
    /// </summary>
    public const string BeginRenameActivityEvent = "beginRenameActivity.event";
    
    public const string EndRenameActivityEvent = "endRenameActivity.event";

    /// <summary>
    /// Starting and closing a selection use bare values, start.command and close.command, with no
    /// feature prefix. The extract-data close is close.extractData.event, so the two close values
    /// differ.
    /// </summary>
    public const string StartSelectionCommand = "start.command";

    public const string CloseSelectionCommand = "close.command";

    /// <summary>
    /// The selection outcome events use past-tense values, cancelled and confirmed.
    /// </summary>
    public const string SelectionCancelEvent = "cancelled.event";

    public const string SelectionConfirmedEvent = "confirmed.event";

    public const string SelectionStartValidationEvent = "startValidation.event";

    public const string ExitHelperCheckEvent = "exitHelperCheck.event";

    /// <summary>
    /// The semantic target and anchor deletions put the action in the middle of the value, as in
    /// semanticTarget.delete.event.
    /// </summary>
    public const string SemanticTargetDeleteEvent = "semanticTarget.delete.event";

    public const string SemanticAnchorDeleteEvent = "semanticAnchor.delete.event";

    /// <summary>
    /// Separate toggle events for computer vision, native text and the new experience.
    /// </summary>
    public const string ToggleCvEvent = "toggleCv.event";

    public const string ToggleNativeTextScrappingEvent = "toggleNativeTextScraping.event";

    public const string ToggleEnableNewExperienceEvent = "toggleEnableNewExperience.event";

    public const string DismissNewExperienceBannerEvent = "dismissNewExperienceBanner.event";

    /// <summary>
    /// Computer vision and native text matches each have show and hide events, distinct from the
    /// plain showMatches and hideMatches values further down.
    /// </summary>
    public const string ShowComputerVisionMatchesEvent = "showComputerVisionMatches.event";
    public const string HideComputerVisionMatchesEvent = "hideComputerVisionMatches.event";

    public const string ShowNativeTextMatchesEvent = "showNativeTextMatches.event";
    public const string HideNativeTextMatchesEvent = "hideNativeTextMatches.event";

    /// <summary>
    /// Four refresh commands, for the editor, helper, target and variables; the advanced editor has
    /// its own refresh command below.
    /// </summary>
    public const string RefreshEditorCommand = "refreshEditor.command";
    public const string RefreshHelperCommand = "refreshHelper.command";
    public const string RefreshTargetCommand = "refreshTarget.command";
    public const string RefreshVariablesCommand = "refreshVariables.command";
    
    /// <summary>
    /// Advanced editor traffic: open and close events, then edits to selector tags, text, filters,
    /// match mode, match index and raw mode, followed by validation and applying changes.
    /// </summary>
    public const string OpenAdvancedEditorEvent = "openAdvancedEditor.event";
    public const string CloseAdvancedEditorEvent = "closeAdvancedEditor.event";
    public const string UpdateSelectorTagEvent = "updateSelectorTag.event";
    public const string UpdateCurrentSelectedTagEvent = "updateCurrentSelectedTag.event";
    public const string ToggleMultipleMatchModeEvent = "toggleMultipleMatchMode.event";
    public const string ApplyChangesForAdvancedEditorEvent = "applyChangesForAdvancedEditor.event";
    public const string UpdateSelectorTextEvent = "updateSelectorText.event";
    public const string UpdateFiltersEvent = "updateFilters.event";
    public const string ValidateAdvancedEditorEvent = "validateAdvancedEditor.event";
    public const string ToggleRawEditorEvent = "toggleRawEditor.event";
    public const string UpdateSelectedMatchIndexEvent = "updateSelectedMatchIndex.event";
    /// <summary>
    /// The only command in the advanced-editor group; the rest are events.
    /// </summary>
    public const string RefreshAdvancedEditorCommand = "refreshAdvancedEditor.command";

    public const string NavigateBackCommand = "navigateBack.command";

    /// <summary>
    /// VariableAddedEvent and AddVariableEvent are different strings, variableAdded and
    /// addVariable, and must not be swapped.
    /// </summary>
    public const string VariableAddedEvent = "variableAdded.event";
    public const string AddVariableEvent = "addVariable.event";
    public const string ModifyVariableDefaultValueEvent = "modifyVariableDefaultValue.event";
    public const string ModifyVariableNameEvent = "modifyVariableName.event";


    /// <summary>
    /// A host resize and a helper resize request are separate events.
    /// </summary>
    public const string HostResizeEvent = "hostResize.event";

    public const string HelperResizeRequestedEvent = "helperResizeRequested.event";

    /// <summary>
    /// Target events use a dotted target.update, target.delete or target.expand form, which differs
    /// from ExpandTargetCommand's expandTarget.command.
    /// </summary>
    public const string TargetUpdateEvent = "target.update.event";

    public const string TargetDeleteEvent = "target.delete.event";

    public const string TargetExpandEvent = "target.expand.event";

    public const string ShowMatchesEvent = "showMatches.event";

    public const string HideMatchesEvent = "hideMatches.event";

    public const string ToggleHoverableEvent = "toggleHoverableMode.event";

    public const string ApplyChangesEvent = "applyChanges.event";

    /// <summary>
    /// The pause and resume selection events form a pair.
    /// </summary>
    public const string PauseSelectionEvent = "pauseSelection.event";

    public const string ResumeSelectionEvent = "resumeSelection.event";

    public const string RefreshImageEvent = "refreshImage.event";

    public const string ShowOrHideDuplicatesEvent = "showOrHideDuplicates.event";

    public const string ChangeUIFrameworkEvent = "changeUIFramework.event";
        
    public const string RegionSelectionEvent = "regionSelection.event";

    /// <summary>
    /// Activity list events: get activities from text, select, remove, reorder and add.
    /// </summary>
    public const string GetActivitiesFromTextEvent = "getActivitiesFromText.event";

    public const string SelectActivityEvent = "selectActivity.event";

    public const string RemoveActivityEvent = "removeActivity.event";

    public const string ReorderActivitiesEvent = "reorderActivities.event";

    public const string AddActivityEvent = "addActivity.event";

    /// <summary>
    /// The only value of the .query kind.
    /// </summary>
    public const string GetResourceQuery = "getResource.query";

    public const string TestActivitiesEvent = "testActivities.event";

    public const string StopTestActivitiesEvent = "stopTestActivities.event";

    /// <summary>
    /// Events for highlight option clicks, simulated area hover, and offset point hover, drag,
    /// button click and pin anchoring.
    /// </summary>
    public const string HighlightOptionsButtonClickEvent = "highlightOptionsButtonClick.event";
    public const string SimulatedAreaHoverEvent = "simulatedAreaHover.event";
    public const string OffsetPointHoverEvent = "offsetPointHover.event";
    public const string OffsetPointDragEvent = "offsetPointDrag.event";
    public const string OffsetPointButtonClickEvent = "offsetPointButtonClick.event";
    /// <summary>
    /// The constant name lacks the Event suffix that its neighbours have, but the value still ends
    /// in .event.
    /// </summary>
    public const string OffsetPointPinAnchoring = "offsetPointPinAnchoring.event";
    public const string PrepareForScreenShotCommand = "prepareScreenshot.command";
    
    // extract data

    public const string ExtractDataCloseEvent = "close.extractData.event";

    /// <summary>
    /// Extract data events put the action first, then extractData, then the event kind.
    /// </summary>
    public const string ExtractDataAddColumnEvent = "addColumn.extractData.event";

    public const string ExtractDataConfirmColumnEvent = "confirmColumn.extractData.event";

    public const string ExtractDataDeleteColumnEvent = "deleteColumn.extractData.event";

    public const string ExtractDataShowPreviewEvent = "showPreview.extractData.event";

    public const string ExtractDataChangeNextLinkEvent = "changeNextLink.extractData.event";

    public const string ExtractDataSelectAttributeEvent = "selectAttribute.extractData.event";

    public const string ExtractDataSettingsChangedEvent = "changedSettings.extractData.event";

    public const string ExtractDataClosedSettingsEvent = "closedSettings.extractData.event";

    public const string ExtractDataExtractSimilarEvent = "extractSimilar.extractData.event";

    public const string ExtractDataStopSelectionEvent = "stopSelection.extractData.event";

    public const string ExtractDataHighlightColumnEvent = "highlightColumn.extractData.event";

    public const string ExtractDataEnableHighlightsEvent = "enableHighlights.extractData.event";

    public const string ExtractDataEditNextLinkEvent = "editNextLink.extractData.event";

    /// <summary>
    /// Unlike its neighbours, this value begins with extractData: extractData.toggleCv.event.
    /// </summary>
    public const string ExtractDataToggleCv = "extractData.toggleCv.event";

    /// <summary>
    /// The extract data commands follow the same action.extractData.kind layout as the events
    /// above.
    /// </summary>
    public const string ExtractDataStartSelectionCommand = "startSelection.extractData.command";

    public const string ExtractDataInfoChangedCommand = "infoChanged.extractData.command";

    public const string ExtractDataShowPreviewCommand = "showPreview.extractData.command";

    public const string ExtractDataUpdateSettingsCommand = "updateSettingsDialog.extractData.command";

    public const string ExtractDataShowAttributeOptionsCommand = "showAttributeOptions.extractData.command";

    /// <summary>
    /// The command counterpart of ExtractDataEditNextLinkEvent; the two values share the
    /// editNextLink.extractData stem.
    /// </summary>
    public const string ExtractDataEditNextLinkCommand = "editNextLink.extractData.comand";
}
