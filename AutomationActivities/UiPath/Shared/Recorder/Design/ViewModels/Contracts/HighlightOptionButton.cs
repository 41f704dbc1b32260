using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

/// <summary>
/// A button shown on the highlight of an element: its command runs with that element.
/// </summary>
internal class HighlightOptionButton : IHighlightOptionButton
{
    public string Id { get; set; }

    public Command<IElementInfo> Command { get; set; }

    public HighlightOptionButtonIcon Icon { get; set; }

    public HighlightOptionButtonIcon HoverIcon { get; set; }

    public string Text { get; set; }

    public string Tooltip { get; set; }

    public bool IsDanger { get; set; }
}
