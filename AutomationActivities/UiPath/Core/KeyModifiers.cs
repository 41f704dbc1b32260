using System;

namespace UiPath.Core
{
    /// <summary>
    /// The keys held down with a click or a key press.
    /// </summary>
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8,
    }
}
