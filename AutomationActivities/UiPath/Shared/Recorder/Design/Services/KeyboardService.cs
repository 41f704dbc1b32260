using System.Windows.Input;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using ModifierKeys = UiPath.Shared.Recorder.Enums.ModifierKeys;

namespace UiPath.Shared.Recorder.Design.Services
{
    /// <summary>
    /// Maps the WPF flags one by one into the recorder's own enum, so the two enums' numeric values
    /// need not match.
    /// </summary>
    internal class KeyboardService : IKeyboardService
    {
        /// <summary>The modifier keys held down now.</summary>
        public ModifierKeys GetKeyboardModifiers()
        {
            // Read once so that all four checks see the same snapshot of the keyboard state.
            var held = Keyboard.Modifiers;
            var modifiers = ModifierKeys.None;
            if (held.HasFlag(System.Windows.Input.ModifierKeys.Alt))
            {
                modifiers |= ModifierKeys.Alt;
            }

            if (held.HasFlag(System.Windows.Input.ModifierKeys.Control))
            {
                modifiers |= ModifierKeys.Control;
            }

            if (held.HasFlag(System.Windows.Input.ModifierKeys.Shift))
            {
                modifiers |= ModifierKeys.Shift;
            }

            if (held.HasFlag(System.Windows.Input.ModifierKeys.Windows))
            {
                modifiers |= ModifierKeys.Windows;
            }

            return modifiers;
        }
    }
}
