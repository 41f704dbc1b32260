using System.Drawing;

namespace UiPath.UIAutomationNext.Services.CV
{
    /// <summary>
    /// Where the scrolling extraction writes its intermediate screenshots and notes when a
    /// diagnosis asks for them.
    /// </summary>
    internal interface ICVImageLogger
    {
        void LogInfo(Bitmap image, string fileName);

        void LogInfo(string text, string fileName);
    }
}
