using System.Drawing;
using UiPath.Shared.Recorder.Enums;
using MouseButtons = UiPath.Shared.Recorder.Enums.MouseButtons;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Tells the descriptor that the wheel scrolled the content under the selection; once with
    /// IsMouseWheelCompleted false while it turns, and once with true after it stops.
    /// </summary>
    internal class ProcessMouseWheelEventArgs : MouseMoveEventArgs
    {
        public ProcessMouseWheelEventArgs(Point mousePosition, MouseButtons mouseButtons, bool isMouseWheelCompleted)
            : base(mousePosition, mouseButtons)
        {
            IsMouseWheelCompleted = isMouseWheelCompleted;
        }

        public bool IsMouseWheelCompleted { get; }
    }
}
