namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// The anchors found by themselves for a picked target; the descriptor provider is handed one
    /// and requires it.
    /// </summary>
    internal interface IAutoAnchorService
    {
        /// <summary>
        /// The words of the application's scrape that anchor a target at the given client region;
        /// none when no word lies near it.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IReadOnlyList<UiPath.UIAutomationNext.Models.WordInfoModel>> GetAutoAnchorsAsync(UiPath.UIAutomationNext.IApplicationScrapeProvider scrapeProvider, System.Drawing.Rectangle targetClientRegion, System.Threading.CancellationToken token);
    }
}
