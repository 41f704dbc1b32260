using System.Drawing;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.ViewModels
{
    /// <summary>
    /// Pairs a window with its native handle. Area and TitleBarArea are integer rectangles filled
    /// in after construction.
    /// </summary>
    internal class WindowLocationInfo
    {
        public WindowLocationInfo(IWindow window, nint handle)
        {
            Window = window;
            Handle = handle;
        }

        #region Properties

        public IWindow Window { get; }
        public nint Handle { get; }
        public Rectangle Area { get; set; }
        public Rectangle TitleBarArea { get; set; }
        // When starting to drag the selection window, we need to keep the relative offset of the dragging start point to its position in the titlebar. 
        // This will be used later while updating the window's location.
        public Point DragOffset { get; set; }

        #endregion Properties
    }
}
