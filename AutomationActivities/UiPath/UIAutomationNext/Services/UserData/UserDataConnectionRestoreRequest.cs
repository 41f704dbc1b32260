namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// A connection to bring back; the service sets the folder it was restored into.
/// </summary>
internal class UserDataConnectionRestoreRequest
{
    public UserDataConnectionRestoreRequest(UserDataConnection connection)
    {
        Connection = connection;
    }

    public UserDataConnection Connection { get; }

    public string DestinationFolder { get; set; }
}
