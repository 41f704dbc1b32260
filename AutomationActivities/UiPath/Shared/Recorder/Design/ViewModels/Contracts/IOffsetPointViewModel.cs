/*
 * View model of an offset point tied to a target highlight. It carries point data, derived
 * geometry (region, segment, from and centre points), visibility and interaction flags. It takes
 * mouse-down and mouse-up input and can pin to a target anchoring.
 */
using System.Drawing;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IOffsetPointViewModel : IBaseViewModel, ISelectionControlViewModel
{
    ElementState ElementState { get; set; }

    /// <summary>
    /// The control reports hover over itself and over its delete part, which sit alongside
    /// IsMouseOver and IsDeleteVisible here.
    /// </summary>
    IOffsetPointControl Control { get; set; }

    IHighlightControlViewModel Target { get; set; } 

    IPointData PointData { get; set; }

    RectangleF Region { get; }

    SegmentF Segment { get; }

    PointF From { get; }

    PointF Center { get; }

    bool IsDeleteVisible { get; set; }

    bool IsDragging { get; }

    bool IsInteractive { get; set; }

    bool IsMouseOver { get; set; }

    bool IsVisible { get; set; }

    bool IsAnchoringPinned { get; }

    void MouseDown(MouseInputEventArgs args);

    void MouseUp(MouseInputEventArgs args);

    void PinTargetAnchoring(PointAnchoring pointAnchoring);

    void Reset();

    IPointData GetPointData();
}
