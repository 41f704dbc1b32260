namespace UiPath.UIAutomationNext.Activities.Design.ViewModels;

/// <summary>
/// Telemetry of a user connection added or tested from a browser card: the domains of the card
/// and of the connection, whether it was an edit and whether the flow finished.
/// </summary>
internal class ConnectionConfigurationEvent
{
    public string AppCardUrl { get; set; }

    public string ConnectionUrl { get; set; }

    public bool Finished { get; set; }

    public bool IsEdit { get; set; }
}
