/*
 * Window contract for a toast. It holds a message, exposes mouse-up, key-down, key-up and
 * size-change events and a Cancel event, and takes a mouse click at a System.Drawing point.
 */
using System;
using System.Drawing;
using System.Windows.Controls;

using UiPath.Shared.Recorder.Contracts;

using UiPath.Shared.Recorder.Design.Controls.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface IToastWindow : IWindow
    {
        event EventHandler<MouseInputEventArgs> WindowMouseUp;

        event EventHandler<KeyboardInputEventArgs> WindowKeyDown;

        event EventHandler<KeyboardInputEventArgs> WindowKeyUp;

        event EventHandler<Size> WindowSizeChanged;

        event EventHandler Cancel;

        string Message { get; set; }
        void MouseClick(Point position);
    }
}
