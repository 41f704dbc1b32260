using System.Drawing;
using UiPath.Shared.Recorder.Enums;
using MouseButtons = UiPath.Shared.Recorder.Enums.MouseButtons;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A wheel notch at a screen point; it is replayed as a move once the wheel stops.
    /// </summary>
    internal class MouseInputWheelEventArgs : MouseMoveEventArgs
    {
        public MouseInputWheelEventArgs(Point mousePosition, MouseButtons mouseButtons, int delta)
            : base(mousePosition, mouseButtons)
        {
            Delta = delta;
        }

        public int Delta { get; }
    }
}
