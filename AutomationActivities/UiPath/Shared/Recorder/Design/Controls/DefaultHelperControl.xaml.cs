/*
 * A WPF user control whose confirm, cancel and pause buttons call Stop, Cancel or Pause on the
 * injected view model. The constructor links control and view model both ways and sets DataContext
 * before InitializeComponent, so XAML bindings resolve against the view model from the start.
 */
using System.Windows.Controls;
using System.Windows;

using UiPath.Shared.Recorder.Design.Controls.Contracts;
using UiPath.Shared.Recorder.Design.ViewModels.Contracts;

namespace UiPath.Shared.Recorder.Design.Controls
{
    /// <summary>
    /// Interaction logic for DefaultHelperControl.xaml
    /// </summary>
    internal sealed partial class DefaultHelperControl : UserControl, ISelectionControl
    {
        public object Target { get; set; }

        private IDefaultHelperControlViewModel _viewModel;

        public DefaultHelperControl(IDefaultHelperControlViewModel viewModel)
        {
            // A null view model is rejected at once, because every click handler dereferences it.
            _viewModel = viewModel ?? throw new System.ArgumentNullException(nameof(viewModel));

            _viewModel.Control = this;
            DataContext = _viewModel;

            InitializeComponent();
        }

        private void ConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Stop();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Cancel();
        }

        private void PauseButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Pause();
        }
    }
}
