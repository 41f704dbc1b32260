using System.Drawing;

namespace UiPath.Shared.Recorder.Services
{
    /// <summary>
    /// The colors that the recorder draws targets and anchors with, on screen and on screenshots.
    /// </summary>
    internal static class SelectionElementColors
    {
        public static Color Target { get; } = Color.FromArgb(255, 0, 120, 215);

        public static Color Anchor { get; } = Color.FromArgb(255, 232, 116, 0);

        public static Color Default { get; } = Color.FromArgb(255, 84, 84, 84);

        /// <summary>The color of an element's area: its border color, mostly transparent.</summary>
        public static Color GetFillColor(Color color) => Color.FromArgb(48, color);
    }
}
