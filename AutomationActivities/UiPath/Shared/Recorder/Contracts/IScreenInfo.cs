using System.Drawing;

namespace UiPath.Shared.Recorder.Contracts
{
    internal interface IScreenInfo
    {
        /// <summary>
        /// The name of the monitor, this is also the identifier.
        /// e.g \\.\DISPLAY1.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The Dpi factor considering system default as 1, Dpi / 96.
        /// </summary>
        double DpiFactor { get; }

        /// <summary>
        /// Gets the bounds of the monitor visible area in device independent pixels.
        /// This area takes into consideration the monitor Dpi.
        /// This Bounds should be used when using per monitor aware processed.
        /// </summary>
        RectangleF PerMonitorAwareBounds { get; }

        /// <summary>
        /// Gets the bounds of the monitor visible area in device independent pixels.
        /// This bounds are always for system dpi. That is all monitors will have at least Dpi value of system Dpi.
        /// This Bounds should be used when using system dpi aware processes.
        /// e.g Bounds for secondary monitor are calculated for the scenario where primary monitor is main.
        /// </summary>
        RectangleF SystemAwareBounds { get; }

        /// <summary>
        /// Gets the work area of the screen, in coordinates considering the monitor Dpi
        /// i.e Pixels*monitor dpi/96.
        /// The work area would exclude space occupied by taskbar on primary screen.
        /// </summary>
        Rectangle PerMonitorAwareWorkingArea { get; }

        /// <summary>
        /// The work area in system-DPI coordinates, the counterpart of PerMonitorAwareWorkingArea.
        /// </summary>
        Rectangle SystemAwareWorkingArea { get; }

        /// <summary>
        /// Gets a value indicating whether this screen is primary.
        /// </summary>
        bool IsPrimary { get; }
    }
}
