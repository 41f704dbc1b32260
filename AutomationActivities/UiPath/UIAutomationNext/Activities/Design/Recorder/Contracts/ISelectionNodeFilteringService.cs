namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// Filters the nodes that a selection may pick; the descriptor provider is handed one.
    /// </summary>
    internal interface ISelectionNodeFilteringService
    {
    }
}
