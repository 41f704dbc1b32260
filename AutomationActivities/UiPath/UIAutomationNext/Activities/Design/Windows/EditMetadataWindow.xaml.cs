/*
 * Dialog for editing extraction metadata as XML text in an AvalonEdit editor. The required view
 * model gets a back-reference to the window, is notified when the window loads, and reads or
 * writes the editor text through XmlMetadata.
 */
using System;
using System.ComponentModel;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    /// <summary>
    /// Interaction logic for EditMetadataWindow.xaml
    /// </summary>
    internal partial class EditMetadataWindow : Window, IEditMetadataWindow
    {
        private readonly EditMetadataWindowViewModel _viewModel;

        public EditMetadataWindow(EditMetadataWindowViewModel viewModel)
        {
            InitializeComponent();
            // A null view model throws here, before the back-reference or DataContext is set.
            _viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            _viewModel.Window = this;
            DataContext = _viewModel;
            Loaded += EditMetadataWindow_Loaded;
            Closing += EditMetadataWindow_Closing;
        }

        public string XmlMetadata
        {
            get
            {
                return AvalonEditor.Text;
            }
            set
            {
                AvalonEditor.Text = value;
            }
        }

        private void EditMetadataWindow_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.OnWindowLoaded();
        }

        private void EditMetadataWindow_Closing(object sender, CancelEventArgs e)
        {
            // Both handlers are unhooked on closing, so the view model is not called again after
            // the dialog goes away.
            Loaded -= EditMetadataWindow_Loaded;
            Closing -= EditMetadataWindow_Closing;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true is what makes ShowDialog return true to the caller.
            DialogResult = true;
            Close();
        }
    }
}
