using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Extensions;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>The buttons of a highlight's options, in a row beside the highlight.</summary>
    internal class HighlightOptionsWindow : InputWindow, IHighlightOptionsWindow
    {
        private readonly IHighlightOptionsViewModel _viewModel;
        private readonly StackPanel _buttons = new StackPanel { Orientation = Orientation.Horizontal };

        public HighlightOptionsWindow(IHighlightOptionsViewModel viewModel)
        {
            _viewModel = viewModel;
            viewModel.Window = this;
            DataContext = viewModel;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            Content = _buttons;
            // The row stays empty until the view model first announces HighlightOptionButtons.
            viewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        /// <summary>Runs the button under the click, given in screen coordinates.</summary>
        public void Click(MouseInputEventArgs args)
        {
            var local = PointFromScreen(new Point(args.MousePosition.X, args.MousePosition.Y));
            args.Handled = ((IWindow)this).ExecuteButtonCommandByPoint(new System.Drawing.Point((int)local.X, (int)local.Y));
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property leave the buttons as they are.
            if (e.PropertyName != nameof(IHighlightOptionsViewModel.HighlightOptionButtons))
            {
                return;
            }

            // The whole row is rebuilt on each change, so the buttons always match the current
            // list.
            _buttons.Children.Clear();
            foreach (var option in _viewModel.HighlightOptionButtons)
            {
                _buttons.Children.Add(new Button { Content = option.Text, Command = option.Command, ToolTip = option.Tooltip, Margin = new Thickness(2) });
            }
        }
    }
}
