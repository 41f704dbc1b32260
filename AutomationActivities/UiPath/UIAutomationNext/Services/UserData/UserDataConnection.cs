namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// A saved user data folder as Orchestrator knows it: its connection id and name.
/// </summary>
internal class UserDataConnection
{
    public UserDataConnection(string id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Id { get; }

    public string Name { get; }
}
