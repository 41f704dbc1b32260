using System;

namespace UiPath.Shared.Recorder.Enums
{
    /// <summary>
    /// Flags: an element can be both visible and disabled. None means neither.
    /// </summary>
    [Flags]
    internal enum ElementState
    {
        None = 0,
        Visible = 1,
        Disabled = 2,
    }
}
