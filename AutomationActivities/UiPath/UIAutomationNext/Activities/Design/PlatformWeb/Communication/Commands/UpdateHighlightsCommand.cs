/*
 * Builds one snapshot of the recorder's highlight state as DTOs and gives that snapshot value
 * equality. FromViewModel keeps only visible highlights. Control highlights are mapped with all
 * their detail. Any other highlight goes through DuplicateAnchor, which fills in fixed defaults.
 * Equals and GetHashCode cover the same fields. Highlights are compared in order, so two commands
 * holding the same highlights in a different order are not equal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;

[RequestType("updateHighlights.command")]
internal class UpdateHighlightsCommand : IEquatable<UpdateHighlightsCommand>
{
    public string SelectionState { get; init; }
    public string SelectionMode { get; init; }
    public bool IsHoverableMode { get; init; }
    public HighlightDto[] Highlights { get; init; }
    public HighlightOptionsDto HighlightOptions { get; init; }

    /// <summary>
    /// Highlights must be non-null on both sides, because SequenceEqual throws on null.
    /// SequenceEqual also depends on HighlightDto's own Equals and on element order: [A, B] and [B,
    /// A] are not equal.
    /// </summary>
    public bool Equals(UpdateHighlightsCommand? other)
    {
        if (other is null)
            return false;

        // The same instance is equal to itself, so this skips the element-by-element comparison.
        if (ReferenceEquals(this, other))
            return true;

        return SelectionState == other.SelectionState
               && SelectionMode == other.SelectionMode
               && IsHoverableMode == other.IsHoverableMode
               && Highlights.SequenceEqual(other.Highlights)
               && HighlightOptions.Equals(other.HighlightOptions);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;

        if (ReferenceEquals(this, obj))
            return true;

        // The exact type check means an instance of a derived type never equals this type.
        if (obj.GetType() != this.GetType())
            return false;

        return Equals((UpdateHighlightsCommand)obj);
    }

    /// <summary>
    /// Hashes the same fields that Equals compares, so two equal commands produce the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(SelectionState);
        hash.Add(SelectionMode);
        hash.Add(IsHoverableMode);
        // This depends on HighlightOptionsDto hashing in a way that agrees with its Equals.
        hash.Add(HighlightOptions);

        // Highlights are added one at a time in order, which matches the order-sensitive
        // SequenceEqual. A null Highlights array would throw here.
        foreach (var highlight in Highlights)
            hash.Add(highlight);

        return hash.ToHashCode();
    }

    /// <summary>
    /// The applyAppZoomFactor flag only decides which factor is passed to OffsetPointDto.From. When
    /// it is true, the view model's AppZoomFactor is passed. When it is false, 1.0f is passed.
    /// </summary>
    public static UpdateHighlightsCommand FromViewModel(
        IEnumerable<IHighlightBaseViewModel> highlights,
        IWebHighlightOptionsViewModel options,
        SelectionState selectionState,
        SelectionMode selectionMode,
        bool isHoverableMode,
        bool applyAppZoomFactor = false)
    {
        // The two enums are stored as their member-name strings via ToString.
        return new UpdateHighlightsCommand
        {
            SelectionState = selectionState.ToString(),
            SelectionMode = selectionMode.ToString(),
            IsHoverableMode = isHoverableMode,
            HighlightOptions = HighlightOptionsDto.FromViewModel(options),
            Highlights = highlights
                .Where(h => h.IsVisible)
                .Select(highlight =>
                {
                    // Control view models carry element, pin, selection and offset-point data.
                    // Highlights of any other kind fall through to DuplicateAnchor.
                    if (highlight is IHighlightControlViewModel highlightControlViewModel)
                    {
                        // Title is taken from ElementTypeName. If the view model's AppZoomFactor
                        // is 2.0 and applyAppZoomFactor is false, 1.0f is passed instead.
                        return new HighlightDto
                        {
                            ElementType = highlightControlViewModel.ElementType,
                            ElementState = highlightControlViewModel.ElementState,
                            PinType = highlightControlViewModel.PinType,
                            Type = highlightControlViewModel.Type,
                            Rect = RectangleDto.From(highlight.ScreenRegion),
                            FillColor = ColorDto.FromColor(highlightControlViewModel.FillColor),
                            Color = ColorDto.FromColor(highlightControlViewModel.Color),
                            Opacity = highlightControlViewModel.Opacity,
                            Title = highlightControlViewModel.ElementTypeName,
                            InfoMessage = highlightControlViewModel.InfoMessage,
                            ElementBadgePosition = highlightControlViewModel.ElementBadgePosition,
                            IsSelected = highlightControlViewModel.IsSelected,
                            IsResizeVisible = highlightControlViewModel.IsResizeVisible,
                            IsMouseOver = highlightControlViewModel.IsMouseOver,
                            IsAnchoringVisible = highlightControlViewModel.IsAnchoringVisible,
                            OffsetPoint = OffsetPointDto.From(highlightControlViewModel.OffsetPoint, applyAppZoomFactor
                                ? highlightControlViewModel.AppZoomFactor
                                : 1.0f),
                        };
                    }

                    // Hidden highlights were already dropped by the Where filter, so the resulting
                    // array can be shorter than the input, or empty.
                    return DuplicateAnchor(highlight);
                }).ToArray()
        };
    }

    /// <summary>
    /// Builds a DTO for a highlight that is not a control. It copies the type, region, colours and
    /// opacity. It fixes ElementType to Unknown, ElementState to Visible and PinType to Idle.
    /// Selection flags, the info message, the badge position and the offset point are left at their
    /// defaults.
    /// </summary>
    private static HighlightDto DuplicateAnchor(IHighlightBaseViewModel highlight)
    {
        return new HighlightDto
        {
            ElementType = ElementType.Unknown,
            ElementState = ElementState.Visible,
            PinType = PinType.Idle,
            Type = highlight.Type,
            Rect = RectangleDto.From(highlight.ScreenRegion),
            Title = GetHighlightLabel(highlight),
            FillColor = ColorDto.FromColor(highlight.FillColor),
            Color = ColorDto.FromColor(highlight.Color),
            Opacity = highlight.Opacity,
        };
    }

    /// <summary>
    /// Custom highlights whose Labels list is non-null get a comma-joined label; for example, ["a",
    /// "b"] becomes "a,b". A custom highlight with null Labels, or any other highlight, gets an
    /// empty string.
    /// </summary>
    private static string GetHighlightLabel(IHighlightBaseViewModel highlight)
    {
        return highlight is ICustomHighlightViewModel { Labels: not null } customHighlight
            ? string.Join(",", customHighlight.Labels)
            : string.Empty;
    }
}
