using System.Linq;
using System.Windows;
using System.Windows.Input;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Records keyboard shortcuts as they are pressed: each key pressed with the modifiers held adds
    /// a shortcut to the sequence. It closes after one shortcut, or, when recording several, on
    /// Escape or OK.
    /// </summary>
    internal partial class ShortcutRecordingWindow : Window
    {
        /// <summary>
        /// Modifiers pressed alone are ignored, so holding Ctrl waits for the next key rather than
        /// recording Ctrl.
        /// </summary>
        private static readonly Key[] s_modifierKeys = { Key.LeftCtrl, Key.RightCtrl, Key.LeftAlt, Key.RightAlt, Key.LeftShift, Key.RightShift, Key.LWin, Key.RWin };

        private readonly ShortcutRecordingOptions _options;

        public ShortcutRecordingWindow(ShortcutRecordingOptions options)
        {
            _options = options;
            InitializeComponent();
            Title = options.IsRecordingMultipleShortcuts ? UiPath_UIAutomationNext.RecordMultipleShortcutsMenuLabel : UiPath_UIAutomationNext.StartRecordingText;
            ShowRecorded();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (s_modifierKeys.Contains(key))
                return;
            // The key is marked handled before any return, so even an unmapped key never reaches
            // the window's controls.
            e.Handled = true;
            // Escape with a modifier held, such as Ctrl+Escape, is recorded as a shortcut instead
            // of closing the window.
            if (key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                Close();
                return;
            }

            var keyInfo = ToKeyInfo(key);
            // A key with no mapping is swallowed and adds nothing.
            if (keyInfo is null)
                return;

            // The Windows keys are not carried over, because ToKeyModifiers maps only Ctrl, Alt
            // and Shift.
            var shortcut = new ShortcutInfo { KeyModifiers = ToKeyModifiers(Keyboard.Modifiers) };
            shortcut.AddKey(keyInfo);
            _options.HotkeySequence.Add(shortcut);
            ShowRecorded();

            if (!_options.IsRecordingMultipleShortcuts)
                Close();
        }

        private void ShowRecorded()
        {
            RecordedText.Text = string.Join(", ", _options.HotkeySequence.Select(shortcut => shortcut.ComposeAsText()));
        }

        /// <summary>A letter or digit as its character, any other key as its special key; null for a key that is neither.</summary>
        private static KeyInfo ToKeyInfo(Key key)
        {
            if (key is >= Key.A and <= Key.Z)
                return new KeyInfo(key.ToString().ToLowerInvariant(), key: key);
            // Only top-row digits count here. Their offset from D0 gives the digit, so D5 becomes
            // "5".
            if (key is >= Key.D0 and <= Key.D9)
                return new KeyInfo(((int)(key - Key.D0)).ToString(), key: key);

            var specialKey = default(SpecialKey);
            if (!KeysService.TryGetSpecialKey(key, ref specialKey))
                return null;
            return new KeyInfo(SpecialKeyHelper.RemoveSpecialKeyMarkers(new[] { specialKey }.GetAsText()), true, key);
        }

        private static NKeyModifiers ToKeyModifiers(ModifierKeys modifiers)
        {
            var keyModifiers = NKeyModifiers.None;
            if (modifiers.HasFlag(ModifierKeys.Control))
                keyModifiers |= NKeyModifiers.Ctrl;
            if (modifiers.HasFlag(ModifierKeys.Alt))
                keyModifiers |= NKeyModifiers.Alt;
            if (modifiers.HasFlag(ModifierKeys.Shift))
                keyModifiers |= NKeyModifiers.Shift;
            return keyModifiers;
        }
    }
}
