/*
 * Code-behind for a recorder step editor whose Confirm and Cancel buttons hand the result back to
 * the step it was built with.
 */
using System.Activities.Presentation.Expressions;
using System.Activities.Presentation.View;
using System.Windows;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for SAPReadStatusbarActionControl.xaml
    /// </summary>
    internal partial class SAPReadStatusbarActionControl : StepActionControl
    {
        internal SAPReadStatusbarActionControl(IRecorderStep step)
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

        /// <summary>
        /// The three expression editors are committed before the step is confirmed, so pending text
        /// typed into them is written back first; a box whose content is not an
        /// ExpressionActivityEditor is skipped.
        /// </summary>
        private void Confirm()
        {
            ((TypeExpressionTextBox?.Content as ExpressionActivityEditor))?.Commit(true);
            ((TextExpressionTextBox?.Content as ExpressionActivityEditor))?.Commit(true);
            ((DataExpressionTextBox?.Content as ExpressionActivityEditor))?.Commit(true);
            Step.ConfirmAction();
        }

        private void Cancel()
        {
            // Pending edits in the expression boxes are not committed here.
            Step.CancelAction();
        }
    }
}
