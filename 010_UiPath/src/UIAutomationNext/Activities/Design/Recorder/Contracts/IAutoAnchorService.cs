namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts
{
    /// <summary>
    /// The anchors found by themselves for a picked target; the descriptor provider is handed one
    /// and requires it.
    /// </summary>
    internal interface IAutoAnchorService
    {
    }
}
