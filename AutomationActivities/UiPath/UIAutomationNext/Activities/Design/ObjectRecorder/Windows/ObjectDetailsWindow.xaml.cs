using System.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows
{
    /// <summary>
    /// Interaction logic for ObjectDetailsWindow.xaml: Save and Indicate screen tell the view model
    /// how the window was closed.
    /// </summary>
    internal partial class ObjectDetailsWindow : Window
    {
        private readonly ObjectDetailsViewModel _viewModel;

        public ObjectDetailsWindow(ObjectDetailsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ShouldSaveChanges = true;
            DialogResult = true;
            Close();
        }

        private void IndicateScreenButtonClick(object sender, RoutedEventArgs e)
        {
            _viewModel.ShouldIndicateScreen = true;
            DialogResult = false;
            Close();
        }
    }
}
