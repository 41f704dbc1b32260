using System;
using System.Drawing;
using UiPath.Shared.Recorder.Enums;
using MouseButtons = UiPath.Shared.Recorder.Enums.MouseButtons;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A mouse move to a screen point, with the buttons held down.
    /// </summary>
    internal class MouseMoveEventArgs : EventArgs
    {
        public MouseMoveEventArgs(Point mousePosition, MouseButtons mouseButtons)
        {
            MousePosition = mousePosition;
            MouseButtons = mouseButtons;
        }

        public Point MousePosition { get; }

        public MouseButtons MouseButtons { get; }

        public bool IsLeftPressed => MouseButtons.HasFlag(MouseButtons.Left);

        public bool Handled { get; set; }
    }
}
