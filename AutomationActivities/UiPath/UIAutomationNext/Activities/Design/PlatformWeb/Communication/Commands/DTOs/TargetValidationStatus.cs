/*
 * Turns a selection helper state into a small JSON result whose property names are fixed by
 * JsonPropertyName attributes. The JSON names are set explicitly so they stay the same whatever
 * serializer options are used.
 */
using System.Text.Json.Serialization;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal record TargetValidationStatus
{
    [JsonPropertyName("isValid")]
    public bool IsValid { get; init; }

    [JsonPropertyName("message")]
    public string? Message { get; init; }

    /// <summary>
    /// True only for the NoTarget state, so a consumer can tell a missing target apart from one
    /// that failed to resolve.
    /// </summary>
    [JsonPropertyName("isMissingTarget")]
    public bool IsMissingTarget { get; init; }

    /// <summary>
    /// Only TargetFound and TargetFoundValidated are valid, and they carry no message. NotFound and
    /// Duplicates use fixed localized texts. Any other state falls back to its own header text,
    /// with IsValid false.
    /// </summary>
    public static TargetValidationStatus From(SelectionHelperState selectionState)
    {
        return selectionState switch
        {
            SelectionHelperState.TargetFound or SelectionHelperState.TargetFoundValidated =>
                new TargetValidationStatus { IsValid = true },
            SelectionHelperState.NoTarget =>
                new TargetValidationStatus
                {
                    IsValid = false,
                    Message = SelectionHelperState.NoTarget.GetStateHeader(),
                    IsMissingTarget = true
                },
            SelectionHelperState.TargetNotFound =>
                new TargetValidationStatus
                {
                    IsValid = false,
                    Message = Properties.UiPath_UIAutomationNext.WingmanTargetValidationNotFound
                },
            SelectionHelperState.TargetNotFoundDuplicates =>
                new TargetValidationStatus
                {
                    IsValid = false,
                    Message = Properties.UiPath_UIAutomationNext.WingmanTargetValidationDuplicatesFound,
                },
            _ =>
                new TargetValidationStatus
                {
                    IsValid = false,
                    Message = selectionState.GetStateHeader()
                }
        };
    }
}
