using System.Drawing;

namespace UiPath.UIAutomationNext;

public static partial class ScreenshotLimits
{
    private static readonly Size s_elementMinimumSize = new Size(33, 33);
    /// <summary>
    /// Upper bound on element size, 4096 by 2160.
    /// </summary>
    private static readonly Size s_elementMaximumSize = new Size(4096, 2160);

    public static bool IsValidSize(Size size) => IsValidSize(size.Width, size.Height);
}
