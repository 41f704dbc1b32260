/*
 * Action panel for a transaction-call step. Confirm commits the expression editor's pending edit
 * and then calls ConfirmAction. Cancel calls CancelAction without committing. When the control
 * loads, keyboard focus goes to whichever input box is in use.
 */
using System.Activities.Presentation.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for SAPCallTransactionActionControl.xaml
    /// </summary>
    internal partial class SAPCallTransactionActionControl : StepActionControl
    {
        internal SAPCallTransactionActionControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();

            // Focus is set on Loaded rather than in the constructor because WPF elements cannot
            // take focus before they are in the visual tree. If the simple text box is not
            // Visible, whether Hidden or Collapsed, the expression box gets focus.
            Loaded += (sender, e) =>
            {
                if (SimpleTextTextBox.Visibility == Visibility.Visible)
                {
                    SimpleTextTextBox.Focus();
                }
                else
                {
                    ExpressionTextBox.Focus();
                }
            };
        }

        private void ConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            Confirm();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        private void Confirm()
        {
            (ExpressionTextBox?.Content as ExpressionActivityEditor)?.Commit(true);
            Step.ConfirmAction();
        }

        private void Cancel()
        {
            Step.CancelAction();
        }
    }
}
