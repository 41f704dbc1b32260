using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// A keyboard shortcut: the modifiers held and the keys pressed while they are held.
/// </summary>
internal class ShortcutInfo
{
    private static readonly (NKeyModifiers Modifier, string Name)[] s_modifiers =
    {
        (NKeyModifiers.Ctrl, "ctrl"),
        (NKeyModifiers.Alt, "alt"),
        (NKeyModifiers.Shift, "shift"),
    };

    public NKeyModifiers KeyModifiers { get; set; }

    public List<KeyInfo> Keys { get; } = new List<KeyInfo>();

    public void AddKey(KeyInfo key) => Keys.Add(key);

    public bool HasData() => Keys.Count > 0;

    /// <summary>
    /// The shortcut as typed text: the modifiers held down, the keys, then the modifiers released
    /// in reverse order; Ctrl+V gives "[d(ctrl)]v[u(ctrl)]".
    /// </summary>
    public string ComposeAsText()
    {
        var held = s_modifiers.Where(m => KeyModifiers.HasFlag(m.Modifier)).Select(m => m.Name).ToList();
        return string.Concat(held.Select(name => $"[d({name})]"))
               + string.Concat(Keys.Select(key => key.ComposeAsText()))
               + string.Concat(Enumerable.Reverse(held).Select(name => $"[u({name})]"));
    }
}
