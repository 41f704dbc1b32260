/*
 * Creates highlight view models: one from a descriptor element plus highlight options, and a
 * custom one from custom element info. Each call returns a new instance, and no state is shared.
 */
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design;

internal class HighlightControlBuilder : IHighlightControlBuilder
{
    public IHighlightControlViewModel CreateHighlight(IDescriptorElement element, IHighlightOptions options) =>
        new HighlightControlViewModel(element, options);

    public ICustomHighlightViewModel CreateCustomHighlight(ICustomElementInfo info) =>
        new CustomHighlightViewModel(info);
}
