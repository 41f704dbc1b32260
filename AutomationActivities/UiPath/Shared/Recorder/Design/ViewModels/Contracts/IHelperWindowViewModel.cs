/*
 * Window view model of the helper. It holds the window and a settable drag flag, takes keyboard
 * and mouse input, and publishes mouse-enter, size-change and help-request events. KeyPress and
 * KeyPressNonInteractive mirror the same pair on IHelperControlViewModel.
 */
using System.Drawing;

using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

using UiPath.Shared.Activities.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts;

internal interface IHelperWindowViewModel : IBaseViewModel
{
    event EventHandler MouseEnter;

    event EventHandler<WindowSizeChangedEventArgs> SizeChanged;

    event EventHandler<HelpRequestedEventArgs> HelpRequested;

    IHelperWindow Window { get; set; }

    bool IsDragging { get; set; }

    bool IsSimulated { get; }

    void KeyPress(KeyboardInputEventArgs args);

    void KeyPressNonInteractive(KeyboardInputEventArgs args);

    void OnMouseEnter();

    void OnSizeChanged(SizeF size);

    void MouseDown(MouseInputEventArgs args, bool isOnTitleBar);

    void MouseMove(MouseMoveEventArgs args);

    void MouseUp(MouseInputEventArgs args);

    /// <summary>
    /// Takes HelperSizeChangedEventArgs, not the WindowSizeChangedEventArgs that SizeChanged
    /// carries.
    /// </summary>
    void RequestResize(HelperSizeChangedEventArgs args);
}
