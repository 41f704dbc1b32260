/*
 * A line drawn between two highlights, described by its segment, colour, thickness and opacity.
 */
using System.Drawing;

using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IBaseLineViewModel
{
    IHighlightBaseViewModel From { get; }

    IHighlightBaseViewModel To { get; }

    SegmentF Segment { get; }

    Color Color { get; }

    double Thickness { get; }

    double Opacity { get; }
}
