namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The Clipboard AI process asks for an access token, new when refresh is requested.
/// </summary>
public class GetAccessTokenForClipboardAIRequest : IClipboardAIRequestPayload
{
    public bool IsRefreshRequested { get; set; }
}
