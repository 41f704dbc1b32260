/*
 * A window view model driven by forwarded mouse and key input. It has a title-bar flag on
 * mouse-down and a read-only dragging state.
 */
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface ISimulatedWindowViewModel : IWindowViewModel
{
    bool IsDragging { get; }

    void MouseDown(MouseInputEventArgs args, bool isMouseOverTitleBar = false);

    void MouseUp(MouseInputEventArgs args);

    void KeyDown(KeyboardInputEventArgs args);

    void KeyUp(KeyboardInputEventArgs args);
}
