/*
 * Builds a flat, JSON-ready snapshot of a selector editor view model, tagged with the request type
 * "refreshAdvancedEditor.command". FromViewModel reads the shared fields from the raw view model
 * and the rest from the advanced subtype when the instance is one. When it is not, those fields
 * fall back to empty strings, empty arrays, zero, None, or true for the matches preview flag.
 * Three private helpers build the fuzzy filters, the matches header and the match list from the
 * advanced view model.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.PlatformWeb.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Shared.PlatformWeb.Communication.Commands.DTOs;

[RequestType("refreshAdvancedEditor.command")]
internal record RefreshAdvancedHelperCommand
{
    public bool IsLoading { get; init; }
    public FuzzyFiltersDto FuzzyFilters { get; init; }
    public SelectorTagDto[] SelectorTags { get; init; }
    public int SelectedMatchIndex { get; init; }
    public string SelectedTagId { get; init; }
    public bool IsTarget { get; init; }
    public MatchDto[] Matches { get; init; }
    public string MatchesHeader { get; init; }
    public string SelectorText { get; init; }
    public bool HasChanges { get; init; }
    public bool IsSelectorTypeChanged { get; init; }
    
    /// <summary>
    /// Enum-typed properties here go out as their member names rather than as integers.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public SelectorEditorType SelectorEditorType { get; init; }
    
    [JsonConverter(typeof(StringEnumConverter))]
    public SelectorType SelectorType { get; init; }
   
    public bool IsSelectorValid { get; init; }
    public bool CanSave { get; init; }
    
    /// <summary>
    /// Unlike the init-only members above, the error and validation members have public setters, so
    /// a caller can change them after FromViewModel builds the record.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public AdvancedEditorErrorType ErrorType { get; set; }
    public string ErrorTitle { get; set; }
    public string ErrorDescription { get; set; }
    public bool IsMatchesPreviewEnabled { get; set; }
    
    [JsonConverter(typeof(StringEnumConverter))]
    public AdvancedEditorValidationStatus ValidationStatus { get; set; }
    public string ValidationStatusMessage { get; set; }
    public string MatchesPreviewError { get; set; }
    
    /// <summary>
    /// The viewModel must be non-null and have a non-null Selector, because several fields and
    /// IsSelectorValid dereference it without a null check.
    /// </summary>
    public static RefreshAdvancedHelperCommand FromViewModel(RawSelectorEditorViewModel viewModel)
    {
        // The as cast gives null for a plain raw editor, and every advanced-only field below uses
        // ?. with a fallback for that case.
        var advancedViewModel = viewModel as AdvancedSelectorEditorViewModel;
        return new()
        {
            IsLoading = advancedViewModel?.IsLoading ?? false,
            IsSelectorTypeChanged = viewModel.IsSelectorTypeChanged,
            SelectorTags = advancedViewModel?.Tags?.Select(SelectorTagDto.FromSelectorTag).ToArray() ?? Array.Empty<SelectorTagDto>(),
            SelectedTagId = advancedViewModel?.SelectedTagId ?? string.Empty,
            SelectedMatchIndex = advancedViewModel?.SelectedMatchIndex ?? 0,
            IsTarget = viewModel.IsTarget,
            MatchesHeader = GetMatchesHeader(advancedViewModel),
            Matches = GetMatches(advancedViewModel),
            SelectorText = viewModel.SelectorText,
            HasChanges = viewModel.HasChanges,
            FuzzyFilters = GetFilters(advancedViewModel),
            SelectorEditorType = viewModel.EditorType,
            SelectorType = viewModel.SelectorType,
            IsSelectorValid = !viewModel.Selector.IsSelectorInvalid,
            CanSave = viewModel.CanSave,
            ErrorType = advancedViewModel?.ErrorType ?? AdvancedEditorErrorType.None,
            ErrorTitle = advancedViewModel?.ErrorTitle ?? string.Empty,
            ErrorDescription = advancedViewModel?.ErrorDescription ?? string.Empty,
            IsMatchesPreviewEnabled = advancedViewModel?.IsMatchesPreviewEnabled ?? true,
            ValidationStatus = advancedViewModel?.GetValidationStatus() ?? AdvancedEditorValidationStatus.None,
            ValidationStatusMessage = advancedViewModel?.GetValidationStatusMessage() ?? string.Empty,
            MatchesPreviewError = advancedViewModel?.MatchesPreviewError ?? string.Empty
        };
    }

    private static FuzzyFiltersDto GetFilters(AdvancedSelectorEditorViewModel viewModel)
    {
        // Returns null both for a missing view model and for any selector type other than Fuzzy,
        // so FuzzyFilters is only filled in fuzzy mode.
        if (viewModel?.SelectorType == SelectorType.Fuzzy)
        {
            return FuzzyFiltersDto.FromViewModel(viewModel);
        }
        
        return null;
    }

    private static string GetMatchesHeader(AdvancedSelectorEditorViewModel viewModel)
    {
        if (viewModel == null)
        {
            return string.Empty;
        }

        // Candidates take precedence over matches. For example, with 3 candidates and
        // SelectedMatchIndex 0, CandidatesTitle is formatted with 1 and 3, so the shown position
        // is one-based.
        if (viewModel.Candidates?.Length is null or 0)
        {
            if (viewModel.Matches?.Length is null or 0)
            {
                // Reached only when both candidates and matches are null or empty.
                return UiPath_UIAutomationNext.NoCandidatesAvailable;
            }
            
            return string.Format(UiPath_UIAutomationNext.MatchesTitle,
                viewModel.SelectedMatchIndex + 1, viewModel.Matches.Length);
            
        }
        
        return string.Format(UiPath_UIAutomationNext.CandidatesTitle,
            viewModel.SelectedMatchIndex + 1, viewModel.Candidates.Length);
    }

    private static MatchDto[] GetMatches(AdvancedSelectorEditorViewModel viewModel)
    {
        if (viewModel == null)
        {
            return Array.Empty<MatchDto>();
        }

        // Here matches take precedence: non-empty Matches are mapped, otherwise Candidates are,
        // and if both are null or empty the result is an empty array rather than null.
        if (viewModel.Matches?.Length is null or 0)
        {
            if (viewModel.Candidates?.Length is null or 0)
            {
                return Array.Empty<MatchDto>();
            }
            
            return viewModel.Candidates.Select(MatchDto.FromModel).ToArray();
            
        }
        
        return viewModel.Matches.Select(MatchDto.FromModel).ToArray();
    }
}
