/*
 * Restricts keyboard input in an Int32EditBox. On key down, it swallows any key that is not a
 * digit, a navigation or editing key, or Ctrl+A, and it may also swallow a key by comparing the
 * digit count of the typed intermediate value with that of Maximum. On key up, it commits the
 * editor after every key, which updates the value that the next key-down check reads. Attach wires
 * three handlers and Unloaded removes them, so an instance serves one editor until it unloads.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Editors;

namespace UiPath.UIAutomationNext.Activities.Design.Behaviors
{
    internal class LimitInt32EditorBehavior
    {
        public void Attach(Int32EditBox editor)
        {
            editor.PreviewKeyDown += EditorOnPreviewKeyDown;
            editor.PreviewKeyUp += EditorOnPreviewKeyUp;
            editor.Unloaded += EditorOnUnloaded;
        }

        private void EditorOnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!(sender is Int32EditBox editor))
                return;

            // Detaching all three lets the editor drop its references to this instance. If the
            // editor is loaded again, Attach has to be called again.
            editor.PreviewKeyDown -= EditorOnPreviewKeyDown;
            editor.PreviewKeyUp -= EditorOnPreviewKeyUp;
            editor.Unloaded -= EditorOnUnloaded;
        }

        private void EditorOnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (!(sender is Int32EditBox editor))
                return;

            editor.Commit();
        }

        private static void EditorOnPreviewKeyDown(object sender, KeyEventArgs args)
        {
            if (!(sender is Int32EditBox editor))
                return;

            // For the top-row keys, the virtual-key codes 0x30 to 0x39 match the character codes
            // of '0' to '9', so the cast lets char.IsDigit recognise them.
            var charKey = (char)KeyInterop.VirtualKeyFromKey(args.Key);
            if (!IsValidKey(charKey, args))
            {
                args.Handled = true;
                return;
            }
            // When there is no value, the value is zero, or there is no intermediate value, the
            // length check is skipped and any valid key passes.
            if (editor.Value == null || editor.Value == 0 || editor.IntermediateValue == null)
                return;

            // The result is the digit count of Maximum. For example, 999 gives Log10 ≈ 2.9996,
            // plus 1 is 3.9996, which casts to 3; 1000 gives exactly 4.
            var maxSize = (int)(Math.Log10(editor.Maximum) + 1);
            var aditionalNumber = IsDigit(charKey, args) ? 1 : 0;

            // With Maximum 999, so maxSize 3, an intermediate value of 1234 with a digit key gives
            // 3.09 + 1, which casts to 4 and is greater than 3, so the key is swallowed. For 123
            // the result is 3, so the key passes.
            if ((int)(Math.Log10((double)editor.IntermediateValue.Value) + aditionalNumber) > maxSize)
            {
                args.Handled = true;
            }
        }

        private static bool IsValidKey(char charKey, KeyEventArgs args)
        {
            // A digit here means a top-row digit without Shift, or any numpad digit.
            if (IsDigit(charKey, args)) // is digit
                return true;

            if (args.Key == Key.Enter || args.Key == Key.Right || args.Key == Key.Left || args.Key == Key.Up || args.Key == Key.Down || args.Key == Key.Tab || args.Key == Key.Delete || args.Key == Key.Back || args.Key == Key.Home || args.Key == Key.End) // navigation keys
                return true;

            //Select all
            if (args.Key == Key.A)
            {
                // A is accepted only with either Ctrl key held; a plain A is rejected like any
                // other letter.
                if (args.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || args.KeyboardDevice.IsKeyDown(Key.RightCtrl))
                    return true;
            }

            return false;
        }

        private static bool IsDigit(char charKey, KeyEventArgs args)
        {
            // Shift with a top-row digit types a symbol, so that key is not counted as a digit.
            if (char.IsDigit(charKey) && !args.KeyboardDevice.IsKeyDown(Key.LeftShift) && !args.KeyboardDevice.IsKeyDown(Key.RightShift))
                return true;

            if (args.Key >= Key.NumPad0 && args.Key <= Key.NumPad9)
                return true;
            return false;
        }
    }
}
