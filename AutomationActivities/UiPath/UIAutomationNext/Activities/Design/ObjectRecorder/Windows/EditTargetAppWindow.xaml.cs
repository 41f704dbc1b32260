using System.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.ObjectRecorder.Windows
{
    /// <summary>
    /// Interaction logic for EditTargetAppWindow.xaml: edits a screen's application; OK makes
    /// ShowDialog return true.
    /// </summary>
    internal partial class EditTargetAppWindow : Window
    {
        public EditTargetAppWindow(EditTargetAppViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
