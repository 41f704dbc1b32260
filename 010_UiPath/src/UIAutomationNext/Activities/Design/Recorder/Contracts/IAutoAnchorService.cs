namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// The anchors found by themselves for a picked target; the descriptor provider is handed one
    /// and requires it.
    /// </summary>
    internal interface IAutoAnchorService
    {
        /// <summary>
        /// The anchors around the target, read from the application's scrape; none when there are none.
        /// </summary>
        System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<UiPath.UIAutomationNext.Contracts.ITargetDescriptorElement>> GetAutoAnchorsAsync(UiPath.UIAutomationNext.IApplicationScrapeProvider scrapeProvider, UiPath.UIAutomationNext.Contracts.ITargetDescriptorElement target, UiPath.UIAutomationNext.Contracts.SelectionActivityType activityType, System.Threading.CancellationToken token);
    }
}
