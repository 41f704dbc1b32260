namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// Raised when the computer vision status of a selection changes; Response is null while no
/// analysis has answered.
/// </summary>
internal class ComputerVisionRefreshEventArgs : EventArgs
{
    public ComputerVisionRefreshEventArgs(ComputerVisionRefreshResponse response)
    {
        Response = response;
    }

    public ComputerVisionRefreshResponse Response { get; }
}
