/*
 * Action panel for a get-text step whose confirm and cancel buttons forward to the step. Confirm
 * first commits any pending edit in the expression editor inside ExpressionTextBox, so the typed
 * expression is in the model before ConfirmAction runs. Cancel calls CancelAction without
 * committing.
 */
using System.Activities.Presentation.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for GetTextActionControl.xaml
    /// </summary>
    internal partial class GetTextActionControl : StepActionControl
    {
        internal GetTextActionControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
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
