using UiPath.Shared.Recorder.Enums;
using WpfMouseButton = System.Windows.Input.MouseButton;

namespace UiPath.Shared.Recorder.Design.Extensions
{
    internal static class InputExtensions
    {
        /// <summary>
        /// Truncates a WPF point to whole pixels.
        /// </summary>
        public static System.Drawing.Point ToDrawingPoint(this System.Windows.Point point) =>
            new System.Drawing.Point((int)point.X, (int)point.Y);

        /// <summary>
        /// The recorder's button for a WPF one; the extra buttons have none.
        /// </summary>
        public static MouseButton ToSelectionMouseButton(this WpfMouseButton button) => button switch
        {
            WpfMouseButton.Left => MouseButton.Left,
            WpfMouseButton.Right => MouseButton.Right,
            WpfMouseButton.Middle => MouseButton.Middle,
            _ => MouseButton.None,
        };
    }
}
