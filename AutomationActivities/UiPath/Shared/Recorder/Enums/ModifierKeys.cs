using System;

namespace UiPath.Shared.Recorder.Enums
{
    /// <summary>
    /// Keyboard modifiers, with the values of the WPF modifier keys so one casts to the other.
    /// </summary>
    [Flags]
    internal enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        Windows = 8,
    }
}
