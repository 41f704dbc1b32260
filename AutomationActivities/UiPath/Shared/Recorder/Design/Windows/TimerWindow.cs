using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;
using UiPath.Shared.Recorder.Design.Windows.Contracts;

namespace UiPath.Shared.Recorder.Design.Windows
{
    /// <summary>The countdown of a paused selection: its message and the seconds left.</summary>
    internal class TimerWindow : Window, IWindow
    {
        public TimerWindow(ITimerWindowViewModel viewModel)
        {
            // The view model is handed its window before any binding or layout is set up.
            viewModel.Window = this;
            DataContext = viewModel;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            // The window takes the size of the two text blocks, so a longer message widens it.
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
            Topmost = true;
            var message = new TextBlock { Margin = new Thickness(12, 8, 12, 0) };
            // nameof keeps the path in step with a renamed property. Both bindings resolve against
            // the DataContext set above.
            message.SetBinding(TextBlock.TextProperty, new Binding(nameof(ITimerWindowViewModel.Message)));
            var time = new TextBlock { Margin = new Thickness(12, 4, 12, 8), FontSize = 18, HorizontalAlignment = HorizontalAlignment.Center };
            time.SetBinding(TextBlock.TextProperty, new Binding(nameof(ITimerWindowViewModel.TimeText)));
            var panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(time);
            Content = panel;
        }
    }
}
