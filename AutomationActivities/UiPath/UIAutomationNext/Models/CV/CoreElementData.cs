using System.Drawing;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// An element that the computer vision service found on a screenshot: its region in the image
    /// and, once placed, on the screen.
    /// </summary>
    internal class CoreElementData
    {
        public Rectangle ClientRegion { get; set; }

        public Rectangle AbsoluteRegion { get; set; }
    }
}
