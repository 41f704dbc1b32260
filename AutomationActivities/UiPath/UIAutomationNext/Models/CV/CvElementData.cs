using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// An element that computer vision detected on a screenshot: its category, how sure the
    /// detection is, its states, its region in the image and, once placed, on the screen.
    /// </summary>
    internal class CvElementData : CoreElementData
    {
        public VisionCategoryType CategoryType { get; set; }
        public VisionConfidenceType ConfidenceType { get; set; }
        public CvFlagType Flag { get; set; }
        public string Text { get; set; }
    }
}
