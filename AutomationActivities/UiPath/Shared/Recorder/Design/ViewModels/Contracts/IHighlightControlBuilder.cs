/*
 * Factory that builds a highlight from an element plus options, or a custom highlight from custom
 * element info.
 */
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;
internal interface IHighlightControlBuilder
{
    IHighlightControlViewModel CreateHighlight(IDescriptorElement element, IHighlightOptions options);

    ICustomHighlightViewModel CreateCustomHighlight(ICustomElementInfo info);
}
