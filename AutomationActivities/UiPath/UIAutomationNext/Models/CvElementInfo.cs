using System.Drawing;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models.CV;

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

    /// <summary>The detected element; null when only text was found.</summary>
    public CV.CvElementData Element { get; set; }

    /// <summary>The text read in the element's region; null when there is none.</summary>
    public OcrElementData Text { get; set; }

    public CV.CvTableData TableData { get; set; }

    /// <summary>The scale of the analysed image and its id on the computer vision server.</summary>
    public double Scale { get; set; }

    public string ImageId { get; set; }
}
