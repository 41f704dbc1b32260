using System.Windows.Input;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A key of a keyboard shortcut: a character, or a special key by name.
/// </summary>
internal class KeyInfo
{
    public KeyInfo(string text, bool isSpecialKey = false, Key key = Key.None)
    {
        Text = text;
        IsSpecialKey = isSpecialKey;
        Key = key;
    }

    public string Text { get; }

    public bool IsSpecialKey { get; }

    /// <summary>The key pressed, when the shortcut was recorded from the keyboard.</summary>
    public Key Key { get; }

    /// <summary>The key as typed text: a special key as its [k(key)] marker, "[" as "[[".</summary>
    public string ComposeAsText() => IsSpecialKey ? $"[k({Text.ToLowerInvariant()})]" : Text?.Replace("[", "[[");
}
