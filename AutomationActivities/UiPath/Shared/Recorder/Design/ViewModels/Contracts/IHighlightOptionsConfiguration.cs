/*
 * Decides which highlight options apply: flags for anchors and editing, custom buttons per
 * element, and a CanExecute check per option against the element info.
 */
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightOptionsConfiguration
{
    bool EnableAnchors { get; }

    bool EnableEdit { get; set; }

    IEnumerable<IHighlightOptionButton> GetCustomButtons(IElementInfo elementInfo);

    bool CanExecute(HighlightOptionType option, IElementInfo elementInfo);
}
