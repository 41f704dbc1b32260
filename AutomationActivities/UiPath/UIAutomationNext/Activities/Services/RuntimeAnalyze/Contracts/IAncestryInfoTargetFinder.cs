namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// Finds a new target from the ancestry stored for the original target and its anchors.
    /// </summary>
    internal interface IAncestryInfoTargetFinder : IFuzzyTargetFinder
    {
    }
}
