/*
 * Code-behind for a dialog bound to the given view model: it takes focus once loaded, closes on a
 * button click or Escape, and maps the Right and Left arrow keys to the view model's Next and Prev
 * commands.
 */
using System.Windows;
using System.Windows.Input;
using UiPath.UIAutomationNext.Activities.Design.ViewModels;

namespace UiPath.UIAutomationNext.Activities.Design.Windows
{
    internal partial class RecoveryImagePreviewDialog
    {
        public RecoveryImagePreviewDialog(RecoveryImagePreviewDialogViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            // Bindings in the markup resolve against this view model.
            DataContext = ViewModel;
            Loaded += OnLoaded;
        }

        RecoveryImagePreviewDialogViewModel ViewModel { get; }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Activating and focusing lets key presses reach the key-up handler without a click
            // first.
            Activate();
            Focus();
        }

        void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void RecoveryImagePreviewDialog_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    Close();
                    break;
                case Key.Right:
                    // Marking the arrow keys handled stops the key-up from routing on to the
                    // dialog's child controls; Escape is left unhandled.
                    e.Handled = true;
                    ViewModel.Next.Execute(null);
                    break;
                case Key.Left:
                    e.Handled = true;
                    ViewModel.Prev.Execute(null);
                    break;
            }
        }
    }
}
