namespace UiPath.UIAutomationNext.Services.UserData;

/// <summary>
/// Whether a user data folder was saved, and the asset it was saved as.
/// </summary>
internal class UserDataConnectionCreateResponse
{
    public bool Success { get; set; }

    public string CreatedAssetName { get; set; }

    public UserDataConnectionCreateRequest Request { get; set; }

    public static UserDataConnectionCreateResponse Failed(UserDataConnectionCreateRequest request) =>
        new() { Success = false, Request = request };
}
