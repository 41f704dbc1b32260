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

    public CV.CvElementData Element { get; set; }

    /// <summary>The text that computer vision read on the element.</summary>
    public WordInfoModel Text { get; set; }

    public CV.CvTableData TableData { get; set; }

    /// <summary>The scale of the analysed image and its id on the computer vision server.</summary>
    public double Scale { get; set; }

    public string ImageId { get; set; }
}
