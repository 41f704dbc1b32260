namespace UiPath.UIAutomationNext.Recorder.Contracts;

/// <summary>
/// Finds, through the driver, the element under a point of the screen.
/// </summary>
internal interface IDriverSelectionProvider : UiPath.Shared.Recorder.Contracts.ISelectionProvider, IDisposable
{
    Task<INodeAtPositionResponse> GetNodeAtPositionAsync(NodeAtPositionRequest request, CancellationToken token);

    INodeAtPositionResponse GetNodeAtPosition(NodeAtPositionRequest request, CancellationToken token);
}
