using System;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Models;

/// <summary>
/// Each match gets a new random id when it is created, so two matches with the same score remain
/// distinct.
/// </summary>
internal class MatchViewModel : BaseViewModel
{
    public string Id { get; } = Guid.NewGuid().ToString();

    public MatchViewModel(double score)
    {
        Score = score;
    }

    public double Score { get; }
}

/// <summary>
/// Event sent from the UiU3 UI to the WebView control to toggle the multiple match mode of the selector editor.
/// </summary>
[RequestType("toggleMultipleMatchMode.event")]
internal record ToggleMultipleMatchModeEvent(bool Value);

/// <summary>
/// Event sent from the UiU3 UI to the WebView control to update the search criteria (raw selector) text of the selector editor.
/// </summary>
[RequestType("updateSelectorText.event")]
internal record UpdateSelectorTextEvent(string Value);

/// <summary>
/// Event sent from the UiU3 UI to the WebView control to trigger a selector calculation - eg: when the user performs an action in the (UiU3) native editor
/// </summary>
[RequestType("validateAdvancedEditor.event")]
internal record ValidateAdvancedEditorEvent;

/// <summary>
/// Event sent from the UiU3 UI to the WebView control to close the popup selector editor.
/// </summary>
[RequestType("closeAdvancedEditor.event")]
internal record CloseAdvancedEditorEvent(bool ShouldSave);
