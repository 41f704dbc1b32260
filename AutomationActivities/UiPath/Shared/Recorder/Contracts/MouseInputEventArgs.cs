using System;
using System.Drawing;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A mouse press or release at a screen point. A handler sets Handled to stop further handling.
    /// </summary>
    internal class MouseInputEventArgs : EventArgs
    {
        public MouseInputEventArgs(Point mousePosition, MouseButton mouseButton)
        {
            MousePosition = mousePosition;
            MouseButton = mouseButton;
        }

        public Point MousePosition { get; }

        public MouseButton MouseButton { get; }

        public bool Handled { get; set; }
    }
}
