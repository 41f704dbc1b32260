/*
 * Factory for lines: target to anchor, from an offset point, and between two custom highlights.
 * The last of these returns a custom line type.
 */
namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;
internal interface ILineControlBuilder
{
    ILineControlViewModel CreateTargetAnchorLine(IHighlightControlViewModel target, IHighlightControlViewModel anchor);

    ILineControlViewModel CreateOffsetPointLine(IOffsetPointViewModel offsetPoint);

    ICustomLineViewModel CreateCustomLine(ICustomHighlightViewModel target, ICustomHighlightViewModel anchor);
}
