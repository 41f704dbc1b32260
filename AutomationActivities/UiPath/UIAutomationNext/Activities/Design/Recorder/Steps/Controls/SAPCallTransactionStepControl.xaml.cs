/*
 * Step control for a transaction-call step. The constructor hands the step to the StepControl base
 * and then builds the layout defined in XAML.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for SAPCallTransactionStepControl.xaml
    /// </summary>
    internal partial class SAPCallTransactionStepControl : StepControl
    {
        internal SAPCallTransactionStepControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }
    }
}
