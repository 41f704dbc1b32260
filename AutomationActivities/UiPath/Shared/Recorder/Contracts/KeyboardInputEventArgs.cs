using System;
using System.Windows.Input;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A key press with the modifiers held. A handler sets Handled to stop further handling.
    /// </summary>
    internal class KeyboardInputEventArgs : EventArgs
    {
        public KeyboardInputEventArgs(Key key, ModifierKeys modifiers)
        {
            Key = key;
            Modifiers = modifiers;
        }

        public Key Key { get; }

        public ModifierKeys Modifiers { get; }

        public bool Handled { get; set; }
    }
}
