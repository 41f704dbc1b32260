namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// A text that the OCR found on a screenshot.
    /// </summary>
    internal class OcrElementData : CoreElementData
    {
        public string Text { get; set; }
    }
}
