/*
 * Creates the view models for connector lines. A line can join a target highlight to an anchor
 * highlight, start from an offset point, or join two custom highlights. Every call returns a new
 * instance and keeps no state.
 */
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design;

internal class LineControlBuilder : ILineControlBuilder
{
    public ILineControlViewModel CreateTargetAnchorLine(IHighlightControlViewModel target,
                                                        IHighlightControlViewModel anchor) =>
        new LineControlViewModel(target, anchor);

    /// <summary>
    /// Uses the single-argument LineControlViewModel constructor, so this line is built from the
    /// offset point alone.
    /// </summary>
    public ILineControlViewModel CreateOffsetPointLine(IOffsetPointViewModel offsetPoint) =>
        new LineControlViewModel(offsetPoint);

    public ICustomLineViewModel CreateCustomLine(ICustomHighlightViewModel target,
                                                 ICustomHighlightViewModel anchor) =>
        new CustomLineViewModel(target, anchor);
}
