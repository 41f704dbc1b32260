namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// A user data folder to save as a connection, with the connection's name, description and URL.
/// </summary>
internal class UserDataConnectionCreateRequest
{
    public string SourceFolder { get; set; }

    public string AssetName { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public string Url { get; set; }

    public string ConnectionId { get; set; }
}
