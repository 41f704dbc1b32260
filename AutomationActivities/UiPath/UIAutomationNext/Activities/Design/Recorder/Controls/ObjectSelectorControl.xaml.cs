using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using UiPath.Shared.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Controls.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Controls
{
    /// <summary>
    /// The list of the repository's objects to pick from, in a simulated window: the selection
    /// screen hands it the mouse-up and key-up input. A click on an object picks it, Enter picks the
    /// selected one, Escape or the cancel button picks none, the arrows move the selection.
    /// </summary>
    internal partial class ObjectSelectorControl : UserControl, IObjectSelectorControl
    {
        private readonly ObjectRepositoryActionControlViewModel _viewModel;
        private readonly IWin32Service _win32Service;

        public ObjectSelectorControl(ObjectRepositoryActionControlViewModel viewModel, IWin32Service win32Service)
        {
            _viewModel = viewModel;
            _win32Service = win32Service;
            DataContext = viewModel;

            InitializeComponent();

            CancelButton.Content = UiPath_UIAutomationNext.Cancel;
            CancelButton.Click += (_, _) => _viewModel.CancelAction();
            ObjectList.MouseUp += (_, _) => _viewModel.ConfirmAction();
        }

        public void OnMouseUp(MouseInputEventArgs args)
        {
            var hit = HitTest(args.MousePosition);
            if (hit == null)
            {
                return;
            }

            args.Handled = true;
            if (IsWithin(hit, CancelButton))
            {
                _viewModel.CancelAction();
            }
            else if ((hit as FrameworkElement)?.DataContext is ObjectWithContentViewModel row)
            {
                _viewModel.SelectedItem = row;
                _viewModel.ConfirmAction();
            }
        }

        public void OnKeyUp(KeyboardInputEventArgs args)
        {
            switch (args.Key)
            {
                case Key.Enter:
                    _viewModel.ConfirmAction();
                    break;
                case Key.Escape:
                    _viewModel.CancelAction();
                    break;
                case Key.Up:
                    _viewModel.MoveSelection(-1);
                    break;
                case Key.Down:
                    _viewModel.MoveSelection(1);
                    break;
                default:
                    return;
            }

            args.Handled = true;
        }

        /// <summary>
        /// The element under a screen point, found through the window's position in pixels and the
        /// screen's scale; null outside the control.
        /// </summary>
        private DependencyObject HitTest(System.Drawing.Point screenPoint)
        {
            var window = Window.GetWindow(this);
            if (window == null)
            {
                return null;
            }

            var origin = _win32Service.GetWindowPos(new WindowInteropHelper(window).Handle);
            var dpi = VisualTreeHelper.GetDpi(this);
            var inWindow = new Point((screenPoint.X - origin.X) / dpi.DpiScaleX, (screenPoint.Y - origin.Y) / dpi.DpiScaleY);
            var local = window.TranslatePoint(inWindow, this);
            return local.X < 0 || local.Y < 0 || local.X > ActualWidth || local.Y > ActualHeight ? null : InputHitTest(local) as DependencyObject;
        }

        private static bool IsWithin(DependencyObject element, DependencyObject ancestor)
        {
            for (var current = element; current != null; current = VisualTreeHelper.GetParent(current))
            {
                if (current == ancestor)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
