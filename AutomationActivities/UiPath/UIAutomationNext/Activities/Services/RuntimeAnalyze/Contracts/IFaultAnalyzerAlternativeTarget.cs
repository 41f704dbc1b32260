namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts
{
    /// <summary>
    /// A fault analyzer that looks for an alternative target instead of a cause outside the target.
    /// </summary>
    internal interface IFaultAnalyzerAlternativeTarget : IFaultAnalyzer
    {
    }
}
