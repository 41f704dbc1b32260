/*
 * Window view model of the element editor. It exposes mouse-enter and key-press both as events and
 * as On-methods, plus a settable window.
 */
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IElementEditorWindowViewModel : IBaseViewModel
{
    event EventHandler MouseEnter;

    event EventHandler<KeyboardInputEventArgs> KeyPressed;

    IWindow Window { get; set; }

    void OnMouseEnter();

    void OnKeyPress(KeyboardInputEventArgs args);
}
