/*
 * Bit flags, combined with OR, describe click count, button, coordinate mode, delivery method,
 * press or release, and modifier keys.
 */
using System;

namespace UiPath.FromPortable.Input
{
    [Flags]
    internal enum ClickFlags
    {
        None = 0,
        /// <summary>
        /// Zero, like the left-button flag, so it is the default; HasFlag on it is always true.
        /// </summary>
        _UIE_CF_SINGLE = 0,
        _UIE_CF_DOUBLE = 1,
        _UIE_CF_HOVER = 2,
        _UIE_CF_LEFT = 0,
        _UIE_CF_RIGHT = 4,
        _UIE_CF_MIDDLE = 8,
        _UIE_CF_SCREEN_COORDS = 16,
        _UIE_CF_WIN32_EVENT = 64,
        /// <summary>
        /// Same bit 64 as the Win32 event flag.
        /// </summary>
        _UIE_CF_HARDWARE_EVENTS = _UIE_CF_WIN32_EVENT,
        _UIE_CF_WIN32_MSG = 128,
        _UIE_CF_CONTROL_API = 256,
        _UIE_CF_CONTROL_API_DEBUGGER = 512,
        _UIE_CF_DOWN = 4096,
        _UIE_CF_UP = 8192,
        _UIE_CF_MOD_CTRL = 16384,
        _UIE_CF_MOD_ALT = 32768,
        _UIE_CF_MOD_SHIFT = 65536
    }
}
