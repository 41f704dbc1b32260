namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Takes the screenshots of elements that the data collection and the capture of elements keep.
    /// </summary>
    internal interface INodeScreenshotService
    {
        /// <summary>
        /// The element's screenshot as a base 64 PNG; null when it has no position on the screen.
        /// </summary>
        System.Threading.Tasks.Task<string> GetScreenshotBase64Async(IUiNodeX node);
    }
}
