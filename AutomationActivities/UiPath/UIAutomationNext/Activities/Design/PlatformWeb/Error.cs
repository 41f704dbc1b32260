namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

/// <summary>
/// Why a request sent to the selection page or received from it failed.
/// </summary>
internal class Error
{
    public string Reason { get; set; }
}
