using System.Drawing;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models.ActivityActions
{
    /// <summary>
    /// A screenshot taken, with the file it was saved to, if any; disposing it frees the image.
    /// </summary>
    internal class TakeScreenshotResult : ITakeScreenshotResult
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }

        public Image Image { get; set; }

        public Rectangle ScreenshotArea { get; set; }

        public TakeScreenshotMode ScreenshotMode { get; set; }

        public void Dispose() => Image?.Dispose();
    }
}
