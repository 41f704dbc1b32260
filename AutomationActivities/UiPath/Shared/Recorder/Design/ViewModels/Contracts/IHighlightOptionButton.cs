/*
 * Model of an option button as returned by GetCustomButtons. Its command is parameterized by
 * IElementInfo.
 */
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightOptionButton
{
    string Id { get; }

    Command<IElementInfo> Command { get; }

    HighlightOptionButtonIcon Icon { get; }
    
    HighlightOptionButtonIcon HoverIcon { get; }

    string Text { get; }

    string Tooltip { get; }

    bool IsDanger { get; }
}
