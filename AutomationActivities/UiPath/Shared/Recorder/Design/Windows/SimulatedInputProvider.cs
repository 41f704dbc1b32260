/*
 * Forwards simulated pointer input to windows: hover updates and button clicks at a client point
 * go to IWindow extension methods, while clearing hover walks the visual tree of a WPF Window.
 */
using UiPath.Shared.Activities.Design.Extensions;
using UiPath.Shared.Recorder.Design.AttachedProperties;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.Shared.Recorder.Extensions;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using Point = System.Drawing.Point;

namespace UiPath.Shared.Recorder.Design.Windows
{
    internal class SimulatedInputProvider : ISimulatedInputProvider
    {
        public void DisableSimulatedHover(IWindow window)
        {
            // Only a WPF Window has a visual tree to search, so any other IWindow is left
            // unchanged.
            if (window is Window wnd)
            {
                wnd.GetAllVisual<Button>().ForEach(b=> SimulatedHover.SetIsSimulatedHover(b, false));
            }
        }

        public void UpdateSimulateHoverByPoint(IWindow window, Point clientPoint) => window.UpdateSimulateHoverByPoint(clientPoint);
        public bool ExecuteButtonCommandByPoint(IWindow window, Point clientPoint) => window.ExecuteButtonCommandByPoint(clientPoint);
    }
}
