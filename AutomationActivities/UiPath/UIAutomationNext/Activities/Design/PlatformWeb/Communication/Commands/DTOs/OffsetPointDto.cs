/*
 * Flattens an offset-point view model into a serializable record of its visibility, drag and hover
 * flags, region, segment, point data, pinning state and opacity. Nested values go through
 * RectangleDto, SegmentDto and PointDataDto, and only the point conversion receives the app zoom
 * factor.
 */
using System.Text.Json.Serialization;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;

internal record OffsetPointDto
{
    public bool IsVisible { get; set; }
    public bool IsDeleteVisible { get; set; }
    public bool IsDragging { get; set; }
    public bool IsMouseOver { get; set; }
    
    public RectangleDto Region { get; set; }
    public SegmentDto Segment { get; set; }
    public PointDataDto PointData { get; set; }

    public bool IsAnchoringPinned { get; set; }
    public double Opacity { get; set; }

    public static OffsetPointDto From(IOffsetPointViewModel? viewModel, double appZoomFactor)
    {
        // A null view model, or one with no PointData, yields null instead of a DTO, so callers
        // must handle a null result.
        if (viewModel?.PointData is null)
        {
            return null;
        }
        
        return new OffsetPointDto
        {
            IsVisible = viewModel.IsVisible,
            IsDeleteVisible = viewModel.IsDeleteVisible,
            IsDragging = viewModel.IsDragging,
            IsMouseOver = viewModel.IsMouseOver,
            Region = RectangleDto.From(viewModel.Region),
            Segment = SegmentDto.FromSegment(viewModel.Segment),
            PointData = PointDataDto.From(viewModel.GetPointData(), appZoomFactor),
            IsAnchoringPinned = viewModel.IsAnchoringPinned,
            Opacity = ((ISelectionControlViewModel)viewModel).Opacity
        };
    }
}
