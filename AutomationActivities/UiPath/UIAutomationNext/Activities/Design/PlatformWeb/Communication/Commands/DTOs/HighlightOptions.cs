/*
 * Converts the highlight options view model and its buttons into serializable records, and gives
 * the options DTO value equality. HighlightOptionsDto.FromViewModel copies visibility, maps each
 * button through HighlightOptionsButtonDto.FromViewModel, which maps both icons through
 * HighlightOptionsButtonIconDto.FromIcon, and takes the rectangle from the highlight's region.
 * Equals compares buttons element by element, so two DTOs built from equal view models are equal
 * even when their arrays are different instances.
 */
using System;
using System.Drawing;
using System.Linq;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

record HighlightOptionsButtonIconDto
{
    public string Name { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }

    public static HighlightOptionsButtonIconDto FromIcon(HighlightOptionButtonIcon icon)
    {
        return new HighlightOptionsButtonIconDto()
        {
            Name = icon.Name,
            Height = icon.Height,
            Width = icon.Width,
        };
    }
}

record HighlightOptionsButtonDto
{
    public string Id { get; set; }
    public string Tooltip { get; set; }
    public HighlightOptionsButtonIconDto Icon { get; set; }
    public HighlightOptionsButtonIconDto HoverIcon { get; set; }
    public bool IsHighlighted { get; set; }
    public bool IsDanger { get; set; }

    public static HighlightOptionsButtonDto FromViewModel(IHighlightOptionButtonViewModel button)
    {
        return new HighlightOptionsButtonDto()
        {
            Id = button.Id,
            Tooltip = button.Tooltip,
            Icon = HighlightOptionsButtonIconDto.FromIcon(button.Icon),
            HoverIcon = HighlightOptionsButtonIconDto.FromIcon(button.HoverIcon),
            IsHighlighted = button.IsHighlighted,
            IsDanger = button.IsDanger,
        };
    }
}

internal class HighlightOptionsDto
{
    public bool IsVisible { get; init; }
    public HighlightOptionsButtonDto[] Buttons { get; init; }
    public RectangleDto Rect { get; init; }

    public static HighlightOptionsDto FromViewModel(IWebHighlightOptionsViewModel options)
    {
        // A null or hidden options object still gives an empty Buttons array, never null, so
        // Equals and GetHashCode can enumerate it. Rect falls back to RectangleF.Empty when
        // options is null or its Highlight is not an IHighlightBaseViewModel.
        return new HighlightOptionsDto()
        {
            IsVisible = options?.IsVisible ?? false,
            Buttons = (options?.IsVisible != true ? null : options?.HighlightOptionButtons?.Select(HighlightOptionsButtonDto.FromViewModel)?.ToArray()) ?? Array.Empty<HighlightOptionsButtonDto>(),
            Rect = RectangleDto.From((options?.Highlight as IHighlightBaseViewModel)?.Region ?? RectangleF.Empty),
        };
    }

    protected bool Equals(HighlightOptionsDto other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Buttons are compared in order with their record value equality, so the same buttons in a
        // different order make the DTOs unequal.
        return IsVisible == other.IsVisible && Buttons.SequenceEqual(other.Buttons) && Rect == other.Rect;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requires an exact type match, so a derived instance never equals a base instance.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return Equals((HighlightOptionsDto)obj);
    }

    public override int GetHashCode()
    {
        var hashCode = new HashCode();
        hashCode.Add(IsVisible);
        // Each button is added in sequence order, matching the ordered comparison in Equals, so
        // equal DTOs produce equal hashes.
        foreach (var button in Buttons)
        {
            hashCode.Add(button);
        }

        hashCode.Add(Rect);
        return hashCode.ToHashCode();
    }
}
