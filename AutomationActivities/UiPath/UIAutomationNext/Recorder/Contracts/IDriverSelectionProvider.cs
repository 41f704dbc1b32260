namespace UiPath.UIAutomationNext.Recorder.Contracts;

/// <summary>
/// Finds, through the driver, the element under a point of the screen.
/// </summary>
internal interface IDriverSelectionProvider : UiPath.Shared.Recorder.Contracts.ISelectionProvider, IDisposable
{
    /// <summary>
    /// True when every found node is highlighted as its whole window.
    /// </summary>
    bool IsWindowModeEnforced { get; }

    Task<INodeAtPositionResponse> GetNodeAtPositionAsync(NodeAtPositionRequest request, CancellationToken token);

    INodeAtPositionResponse GetNodeAtPosition(NodeAtPositionRequest request, CancellationToken token);
}
