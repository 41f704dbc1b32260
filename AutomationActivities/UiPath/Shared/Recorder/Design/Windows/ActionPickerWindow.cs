using System;
using System.Windows;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>The window of the action picker, shown beside a region drawn while selecting.</summary>
    internal class ActionPickerWindow : InputWindow, IActionPickerWindow
    {
        public ActionPickerWindow(ActionPickerWindowViewModel viewModel)
        {
            viewModel.Window = this;
            DataContext = viewModel;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            Content = viewModel.ControlViewModel.Control as UIElement;
        }

        /// <summary>Runs the button under the click, given in screen coordinates.</summary>
        public void Click(MouseInputEventArgs args)
        {
            var local = PointFromScreen(new Point(args.MousePosition.X, args.MousePosition.Y));
            args.Handled = ((IWindow)this).ExecuteButtonCommandByPoint(new System.Drawing.Point((int)local.X, (int)local.Y));
        }

        /// <summary>Shows the window; false when it is being closed and cannot be shown.</summary>
        public bool SafeShow()
        {
            try
            {
                Show();
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public void SafeHide()
        {
            if (IsVisible)
            {
                Hide();
            }
        }
    }
}
