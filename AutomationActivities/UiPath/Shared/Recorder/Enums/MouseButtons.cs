using System;

namespace UiPath.Shared.Recorder.Enums
{
    /// <summary>
    /// The buttons held down while the mouse moves.
    /// </summary>
    [Flags]
    internal enum MouseButtons
    {
        None = 0,
        Left = 1,
        Right = 2,
        Middle = 4,
    }
}
