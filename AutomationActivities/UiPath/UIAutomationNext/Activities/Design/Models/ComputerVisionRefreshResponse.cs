namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// The outcome of refreshing the computer vision analysis of the applications in a selection:
/// how many elements it found, or why it failed.
/// </summary>
internal class ComputerVisionRefreshResponse
{
    public int TotalNumberOfElements { get; set; }

    /// <summary>Null or empty when the refresh succeeded.</summary>
    public string ErrorMessage { get; set; }
}
