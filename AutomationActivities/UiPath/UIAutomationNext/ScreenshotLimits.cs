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

    /// <summary>
    /// An element's screenshot is kept only when the element is neither smaller than 33 by 33 nor
    /// larger than the upper bound.
    /// </summary>
    public static bool IsValidSize(int width, int height) =>
        width >= s_elementMinimumSize.Width && height >= s_elementMinimumSize.Height
        && width <= s_elementMaximumSize.Width && height <= s_elementMaximumSize.Height;
}
