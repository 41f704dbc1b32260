namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A special key marker: [k(key)] presses the key, [d(key)] holds it down and [u(key)] releases it.
/// </summary>
internal class SpecialKeyTokenInfo : TokenInfo
{
    public SpecialKeyTokenInfo(string text, char action, SpecialKey specialKey) : base(text)
    {
        Action = action;
        SpecialKey = specialKey;
    }

    /// <summary>'k' (press), 'd' (down) or 'u' (up).</summary>
    public char Action { get; }

    public SpecialKey SpecialKey { get; }
}
