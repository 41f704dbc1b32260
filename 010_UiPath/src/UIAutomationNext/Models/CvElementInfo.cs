using System.Drawing;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// An element found by computer vision, as a new target is made from it: its kind and where it
/// is, on the screen and in its application's window.
/// </summary>
internal class CvElementInfo
{
    public UIElementType UIElementType { get; set; }

    public RectangleF AbsoluteRegion { get; set; }

    public RectangleF ClientRegion { get; set; }
}
