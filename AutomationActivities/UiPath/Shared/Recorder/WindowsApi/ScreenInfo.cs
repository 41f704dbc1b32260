using System.Drawing;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.WindowsApi
{
    /// <summary>One monitor, as the DPI service reads it.</summary>
    internal class ScreenInfo : IScreenInfo
    {
        public string Name { get; set; }

        public double DpiFactor { get; set; }

        public RectangleF PerMonitorAwareBounds { get; set; }

        public RectangleF SystemAwareBounds { get; set; }

        public Rectangle PerMonitorAwareWorkingArea { get; set; }

        public Rectangle SystemAwareWorkingArea { get; set; }

        public bool IsPrimary { get; set; }
    }
}
