using System;
using System.Drawing;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Raised before a wheel event is dispatched, at the cursor's screen point.
    /// </summary>
    internal class PreviewMouseWheelEventArgs : EventArgs
    {
        public PreviewMouseWheelEventArgs(Point mousePosition)
        {
            MousePosition = mousePosition;
        }

        public Point MousePosition { get; }
    }
}
