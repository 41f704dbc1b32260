using System;

namespace UiPath.Core
{
    /// <summary>
    /// The keys a trigger waits to see held down with the event.
    /// </summary>
    [Flags]
    public enum MonitoringKeyModifiers
    {
        None = 0,
        Alt = 1,
        Ctrl = 2,
        Shift = 4,
        Win = 8,
    }
}
