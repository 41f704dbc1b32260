using System.Drawing;
using UiPath.Shared.Recorder.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels.Contracts
{
    /// <summary>
    /// A screen while selecting: the selection window that covers it and the application being
    /// selected in on it.
    /// </summary>
    internal class SelectionScreenInfo : IScreenInfo
    {
        private readonly IScreenInfo _screen;

        public SelectionScreenInfo(IScreenInfo screen)
        {
            _screen = screen;
        }

        public string Name => _screen.Name;

        public double DpiFactor => _screen.DpiFactor;

        public RectangleF PerMonitorAwareBounds => _screen.PerMonitorAwareBounds;

        public RectangleF SystemAwareBounds => _screen.SystemAwareBounds;

        public Rectangle PerMonitorAwareWorkingArea => _screen.PerMonitorAwareWorkingArea;

        public Rectangle SystemAwareWorkingArea => _screen.SystemAwareWorkingArea;

        public bool IsPrimary => _screen.IsPrimary;

        public ISelectionWindowViewModel ViewModel { get; set; }

        public IDescriptorElement Application { get; set; }

        /// <summary>The area of the application on this screen; null when there is none.</summary>
        public RectangleF? GetApplicationArea()
        {
            var area = SelectionWindowManager.GetApplicationArea(this);
            return area == RectangleF.Empty ? null : area;
        }
    }
}
