namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// What the clipboard holds: plain text, and the same content as HTML.
/// </summary>
internal class ClipboardData
{
    public string Text { get; init; }

    public string Html { get; init; }
}
