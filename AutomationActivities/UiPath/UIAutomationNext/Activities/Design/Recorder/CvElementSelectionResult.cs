namespace UiPath.UIAutomationNext.Activities.Design.Recorder
{
    /// <summary>
    /// What the computer vision provider finds in a region of its cached screen; kept with the
    /// custom data of a computer vision element.
    /// </summary>
    internal class CvElementSelectionResult
    {
        public UiPath.UIAutomationNext.Models.CvElementInfo CVElement { get; set; }
    }
}
