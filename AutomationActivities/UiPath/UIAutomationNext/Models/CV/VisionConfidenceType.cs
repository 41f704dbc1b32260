namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// How sure computer vision is of an element it detected.
    /// </summary>
    internal enum VisionConfidenceType
    {
        Low,
        Medium,
        High,
    }
}
