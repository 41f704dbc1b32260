namespace UiPath.UIAutomationNext.Models.CV
{
    /// <summary>
    /// The product that asks the computer vision service for an analysis.
    /// </summary>
    internal enum CVConsumer
    {
        None,
        UIA,
        Jarvis,
        Wingman,
        CB_AI,
    }
}
