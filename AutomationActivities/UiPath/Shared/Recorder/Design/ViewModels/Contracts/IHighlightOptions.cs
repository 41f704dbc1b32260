/*
 * Input bundle for IHighlightControlBuilder.CreateHighlight. The absolute region is optional, and
 * ElementState is its only settable member.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightOptions
{
    RectangleF? AbsoluteRegion { get; }

    ElementType ElementType { get; }

    ElementState ElementState { get; set; }

    float AppZoomFactor { get; }

    PinType PinType { get; }

    int GroupId { get; }

    ElementRendering Rendering { get; }

    ElementResizeMode ResizeMode { get; }

    bool IsIncludedInSnapshot { get; }
}
