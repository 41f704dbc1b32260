namespace UiPath.UIAutomationNext.API.Models;

/// <summary>
/// The access token for the Clipboard AI process.
/// </summary>
public class GetAccessTokenForClipboardAIResponse : IClipboardAIResponse
{
    public string AccessToken { get; set; }
}
