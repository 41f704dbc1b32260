using System.Drawing;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Where a window stands once it was resized.
    /// </summary>
    internal class ResizeWindowResult
    {
        /// <summary>
        /// The window's area on the screen; null when it could not be read.
        /// </summary>
        public Rectangle? Screen { get; set; }
    }
}
