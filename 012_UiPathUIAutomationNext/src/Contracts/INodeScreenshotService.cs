namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Takes the screenshots of elements that the data collection and the capture of elements keep.
    /// </summary>
    internal interface INodeScreenshotService
    {
    }
}
