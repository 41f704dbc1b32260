using System.Windows;
using System.Windows.Media;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// The window that covers a screen while selecting and draws the selection on it. It is all but
    /// transparent: clear to the eye, yet it gets the mouse.
    /// </summary>
    internal class SelectionWindow : InputWindow
    {
        public SelectionWindow(ISelectionWindowViewModel viewModel)
        {
            DataContext = viewModel;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
            Content = (viewModel as IControlViewModel)?.Control as UIElement;
        }
    }
}
