namespace UiPath.Shared.Recorder.WindowsApi
{
    /// <summary>
    /// The coordinate space of a rectangle: scaled for the system DPI, or in the monitor's own
    /// pixels.
    /// </summary>
    internal enum DpiAwareness
    {
        Unaware = 0,
        SystemAware = 1,
        PerMonitorAware = 2,
    }
}
