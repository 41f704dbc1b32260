namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// Plain text between special key markers; Value is the text typed ("[[" stands for "[").
/// </summary>
internal class TextTokenInfo : TokenInfo
{
    public TextTokenInfo(string text, string value) : base(text)
    {
        Value = value;
    }

    public string Value { get; }
}
