using System.Collections.Generic;
using UiPath.UIAutomationNext.Models;
using Key = System.Windows.Input.Key;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// The special key that a keyboard key stands for, for key names that are no special key's name.
    /// </summary>
    internal static class KeysService
    {
        /// <summary>
        /// WPF gives some Key names one shared value: Return and Enter, Prior and PageUp, Next and
        /// PageDown, Capital and CapsLock. Adding such an alias as a second entry throws when the
        /// type is first used. Left and right Shift, Ctrl and Alt map to distinct special keys.
        /// </summary>
        private static readonly Dictionary<Key, SpecialKey> s_keys = new Dictionary<Key, SpecialKey>
        {
            { Key.Back, SpecialKey.Back },
            { Key.Tab, SpecialKey.Tab },
            { Key.Return, SpecialKey.Enter },
            { Key.Pause, SpecialKey.Pause },
            { Key.Capital, SpecialKey.Caps },
            { Key.Escape, SpecialKey.Esc },
            { Key.Prior, SpecialKey.PgUp },
            { Key.Next, SpecialKey.PgDn },
            { Key.End, SpecialKey.End },
            { Key.Home, SpecialKey.Home },
            { Key.Left, SpecialKey.Left },
            { Key.Up, SpecialKey.Up },
            { Key.Right, SpecialKey.Right },
            { Key.Down, SpecialKey.Down },
            { Key.Insert, SpecialKey.Ins },
            { Key.Delete, SpecialKey.Del },
            { Key.LWin, SpecialKey.LWin },
            { Key.RWin, SpecialKey.RWin },
            { Key.Apps, SpecialKey.ContextMenu },
            { Key.Sleep, SpecialKey.Sleep },
            { Key.NumPad0, SpecialKey.Num0 },
            { Key.NumPad1, SpecialKey.Num1 },
            { Key.NumPad2, SpecialKey.Num2 },
            { Key.NumPad3, SpecialKey.Num3 },
            { Key.NumPad4, SpecialKey.Num4 },
            { Key.NumPad5, SpecialKey.Num5 },
            { Key.NumPad6, SpecialKey.Num6 },
            { Key.NumPad7, SpecialKey.Num7 },
            { Key.NumPad8, SpecialKey.Num8 },
            { Key.NumPad9, SpecialKey.Num9 },
            { Key.Multiply, SpecialKey.Mul },
            { Key.Add, SpecialKey.Add },
            { Key.Subtract, SpecialKey.Sub },
            { Key.Decimal, SpecialKey.Decimal },
            { Key.Divide, SpecialKey.Div },
            { Key.F1, SpecialKey.F1 },
            { Key.F2, SpecialKey.F2 },
            { Key.F3, SpecialKey.F3 },
            { Key.F4, SpecialKey.F4 },
            { Key.F5, SpecialKey.F5 },
            { Key.F6, SpecialKey.F6 },
            { Key.F7, SpecialKey.F7 },
            { Key.F8, SpecialKey.F8 },
            { Key.F9, SpecialKey.F9 },
            { Key.F10, SpecialKey.F10 },
            { Key.F11, SpecialKey.F11 },
            { Key.F12, SpecialKey.F12 },
            { Key.NumLock, SpecialKey.Num },
            { Key.Scroll, SpecialKey.Scroll },
            { Key.LeftShift, SpecialKey.Shift },
            { Key.RightShift, SpecialKey.RShift },
            { Key.LeftCtrl, SpecialKey.Ctrl },
            { Key.RightCtrl, SpecialKey.RCtrl },
            { Key.LeftAlt, SpecialKey.Alt },
            { Key.RightAlt, SpecialKey.RAlt },
            { Key.OemComma, SpecialKey.Comma },
            { Key.OemMinus, SpecialKey.Minus }
        };

        /// <summary>
        /// Sets the special key of the keyboard key and returns true; a key that is no special key
        /// leaves it as it was.
        /// </summary>
        public static bool TryGetSpecialKey(Key key, ref SpecialKey specialKey)
        {
            // Letters, digits and any other key not in the table return false.
            if (!s_keys.TryGetValue(key, out var found))
            {
                // The parameter is ref, not out, so on a miss the caller's prior value is kept.
                return false;
            }
            specialKey = found;
            return true;
        }
    }
}
