using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using KeyboardInputEventArgs = UiPath.Shared.Recorder.Contracts.KeyboardInputEventArgs;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>
    /// The classic selection helper: a small window above the selection that shows the helper's
    /// control and passes its keys and size to the view model.
    /// </summary>
    internal class HelperWindow : Window, IHelperWindow
    {
        private readonly IHelperWindowViewModel _viewModel;

        public HelperWindow(IHelperWindowViewModel viewModel)
        {
            // A null view model throws at once instead of failing at the first event.
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            _viewModel.Window = this;
            DataContext = _viewModel;
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            Topmost = true;
            // Only the concrete HelperWindowViewModel provides content; any other implementation
            // leaves the window empty.
            Content = (_viewModel as ViewModels.HelperWindowViewModel)?.Content as UIElement;
            // KeyUp bubbles, so a key handled by a child never reaches the view model.
            KeyUp += (s, e) => _viewModel.KeyPress(new KeyboardInputEventArgs(e.Key, e.KeyboardDevice.Modifiers));
            MouseEnter += (s, e) => _viewModel.OnMouseEnter();
            SizeChanged += HelperWindowSizeChanged;
        }

        public event EventHandler<WindowSizeChangedEventArgs> WindowSizeChanged;

        public event EventHandler IsUserResizingChanged;

        public bool IsUserResizing { get; set; }

        /// <summary>Runs the button under a click given in screen coordinates.</summary>
        public void Click(MouseInputEventArgs args)
        {
            var local = PointFromScreen(new System.Windows.Point(args.MousePosition.X, args.MousePosition.Y));
            args.Handled = ((IWindow)this).ExecuteButtonCommandByPoint(new System.Drawing.Point((int)local.X, (int)local.Y));
        }

        public bool IsOwnButtonHovered()
        {
            // True when the element under the mouse is a button or lies inside one.
            return Mouse.DirectlyOver is DependencyObject hovered && FindButton(hovered) != null;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            // Preview runs even when a child handles the press. Any single left press sets this
            // while resizing is allowed, even one on the content. ClickCount 1 keeps a double
            // click from raising it again.
            if (ResizeMode != ResizeMode.NoResize && e.ClickCount == 1 && !IsUserResizing)
            {
                IsUserResizing = true;
                IsUserResizingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Any left release ends it, wherever the press began.
            if (IsUserResizing)
            {
                IsUserResizing = false;
                IsUserResizingChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private static ButtonBase FindButton(DependencyObject element)
        {
            // Visuals are walked up through the visual tree, other elements such as text runs
            // through the logical tree. The result is null when no button is found.
            while (element != null && element is not ButtonBase)
            {
                element = element is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            return element as ButtonBase;
        }

        private void HelperWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // WPF sizes are doubles and are narrowed to float here.
            var size = new SizeF((float)e.NewSize.Width, (float)e.NewSize.Height);
            // Listeners of the event hear of the change before the view model does.
            WindowSizeChanged?.Invoke(this, new WindowSizeChangedEventArgs(size));
            _viewModel.OnSizeChanged(size);
        }
    }
}
