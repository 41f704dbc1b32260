namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A piece of text that may hold special keys: plain text, or one special key marker.
/// </summary>
internal abstract class TokenInfo
{
    protected TokenInfo(string text)
    {
        Text = text;
    }

    /// <summary>The token as it stands in the text.</summary>
    public string Text { get; }
}
