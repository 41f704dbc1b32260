/*
 * View-model form of an option button. Unlike IHighlightOptionButton, its command is an untyped
 * ICommand. It adds the IsFirst and IsLast position flags, a highlighted state and whether an icon
 * is present.
 */
using System.Windows.Input;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHighlightOptionButtonViewModel : IBaseViewModel
{
    string Id { get; set; }

    ICommand Command { get; }

    bool IsFirst { get; set; }

    bool IsLast { get; set; }

    bool IsHighlighted { get; }

    bool IsDanger { get; }

    bool HasIcon { get; }

    string Tooltip { get; set; }

    HighlightOptionButtonIcon Icon { get; }
    
    HighlightOptionButtonIcon HoverIcon { get; }

    string Text { get; }
}
