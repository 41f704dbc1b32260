/*
 * Window contract that adds keyboard, mouse, enter, leave and size events to the base IWindow
 * events, so callers can subscribe to the input the window receives.
 */
using System;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IInputHandlerWindow : IWindow
    {
        event EventHandler<KeyboardInputEventArgs> KeyDown;

        event EventHandler<KeyboardInputEventArgs> KeyUp;

        event EventHandler<MouseMoveEventArgs> MouseMove;

        event EventHandler<MouseInputEventArgs> MouseDown;

        event EventHandler<MouseInputEventArgs> MouseUp;

        event EventHandler MouseEnter;

        event EventHandler MouseLeave;

        /// <summary>
        /// Size changes carry WindowSizeChangedEventArgs here, since the base IWindow declares no
        /// size event.
        /// </summary>
        event EventHandler<WindowSizeChangedEventArgs> SizeChanged;
    }
}
