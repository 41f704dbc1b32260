using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Helpers
{
    /// <summary>
    /// Turns the shortcuts of a Keyboard Shortcuts activity into the sequence text it stores and
    /// back: each shortcut is typed text ("[d(ctrl)]v[u(ctrl)]") between "[d(hk)]" and "[u(hk)]".
    /// </summary>
    internal static class ShortcutDesignHelper
    {
        private static readonly Dictionary<string, NKeyModifiers> s_modifiers = new()
        {
            ["ctrl"] = NKeyModifiers.Ctrl,
            ["alt"] = NKeyModifiers.Alt,
            ["shift"] = NKeyModifiers.Shift,
        };

        public static string HotkeySequenceDataToString(IEnumerable<ShortcutInfo> shortcuts)
        {
            return string.Concat(shortcuts.Select(shortcut => KeyboardShortcutHelper.ShortcutDelimiterStart + shortcut.ComposeAsText() + KeyboardShortcutHelper.ShortcutDelimiterEnd));
        }

        /// <summary>
        /// Adds the shortcuts of the sequence to the list; empty text has none. False when the text
        /// is no sequence or a shortcut in it holds down a key that is no modifier; the shortcuts
        /// read before it stay in the list.
        /// </summary>
        public static bool TryHotkeySequenceStringToData(string sequence, ICollection<ShortcutInfo> shortcuts)
        {
            if (string.IsNullOrEmpty(sequence))
                return true;
            if (!KeyboardShortcutHelper.TrySplitSequence(sequence, out var texts))
                return false;

            foreach (var text in texts)
            {
                var shortcut = new ShortcutInfo();
                foreach (var token in SpecialKeyHelper.Split(text))
                {
                    if (token is TextTokenInfo textToken)
                    {
                        foreach (var character in textToken.Value)
                            shortcut.AddKey(new KeyInfo(character.ToString()));
                        continue;
                    }

                    var keyToken = (SpecialKeyTokenInfo)token;
                    var name = SpecialKeyHelper.RemoveSpecialKeyMarkers(keyToken.Text).ToLowerInvariant();
                    if (keyToken.Action == 'k')
                        shortcut.AddKey(new KeyInfo(name, isSpecialKey: true));
                    else if (!s_modifiers.TryGetValue(name, out var modifier))
                        return false;
                    else if (keyToken.Action == 'd')
                        shortcut.KeyModifiers |= modifier;
                }

                shortcuts.Add(shortcut);
            }

            return true;
        }
    }
}
