namespace UiPath.UIAutomationNext.Activities.Design.Models;

/// <summary>
/// One token of an expression, in the order it appears, as the tokenizer hands it to the editors.
/// </summary>
internal class TokenModel
{
    public TokenModel(string text, string type)
    {
        Text = text;
        Type = type;
    }

    public string Text { get; }

    /// <summary>The kind of token, one of Studio's token types, that the editors style by.</summary>
    public string Type { get; }
}
