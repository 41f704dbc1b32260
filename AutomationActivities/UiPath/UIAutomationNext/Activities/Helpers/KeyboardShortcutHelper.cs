/*
 * Checks that a key sequence consists only of shortcut blocks, each opened by
 * ShortcutDelimiterStart and closed by ShortcutDelimiterEnd, and returns the text inside each
 * block.
 */
using System;

namespace UiPath.UIAutomationNext.Activities.Helpers
{
    static class KeyboardShortcutHelper
    {
        public const string ShortcutDelimiterStart = "[d(hk)]";
        public const string ShortcutDelimiterEnd = "[u(hk)]";
        public const char EscapedChar = '[';
        public const string EscapedToken = "[[";

        public static bool TrySplitSequence(string sequence, out string[] shortcuts)
        {
            if (string.IsNullOrWhiteSpace(sequence) || !sequence.StartsWith(ShortcutDelimiterStart) || !sequence.EndsWith(ShortcutDelimiterEnd))
            {
                shortcuts = null;
                return false;
            }
            // Example: "[d(hk)]a[u(hk)][d(hk)]b[u(hk)]" splits into "a[u(hk)]" and "b[u(hk)]",
            // which become "a" and "b". Text between blocks, as in
            // "[d(hk)]a[u(hk)]x[d(hk)]b[u(hk)]", fails the check below.
            shortcuts = sequence.Split(new[] { ShortcutDelimiterStart }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < shortcuts.Length; i++)
            {
                // The ref local writes the stripped text back into the array.
                ref var shortcut = ref shortcuts[i];
                if (!shortcut.EndsWith(ShortcutDelimiterEnd))
                {
                    return false;
                }
                shortcut = shortcut.Substring(0, shortcut.Length - ShortcutDelimiterEnd.Length);
            }
            return true;
        }
    }
}
