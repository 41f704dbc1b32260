/*
 * Declares screenshot operations over descriptor elements. It tests whether an area or a window
 * overlaps an element, and captures given areas of an application as an image, as a Base64 string,
 * or as just the screen rectangle.
 */
using System.Drawing;

namespace UiPath.Shared.Recorder.Design.Services.Contracts;

internal interface IElementScreenshotService
{
    bool IsAreaOverElement(Rectangle area, IDescriptorElement element);

    bool IsWindowOverElement(IntPtr windowHandle, IDescriptorElement element);

    Image GetScreenshot(IDescriptorElement application, IEnumerable<RectangleF> areas);

    string GetScreenshotBase64(IDescriptorElement application, IEnumerable<RectangleF> areas);

    Rectangle GetScreenshotArea(IntPtr windowHandle);

    /// <summary>
    /// Unlike the window-handle overload, this result is nullable.
    /// </summary>
    Rectangle? GetScreenshotArea(IDescriptorElement application, IEnumerable<RectangleF> areas);
}
