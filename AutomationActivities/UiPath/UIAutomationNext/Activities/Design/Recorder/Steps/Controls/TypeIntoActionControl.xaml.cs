using System.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Action panel of a Type Into step: the text, its special keys and options, then Confirm and
    /// Cancel.
    /// </summary>
    internal partial class TypeIntoActionControl : StepActionControl
    {
        internal TypeIntoActionControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }

        private void ConfirmButtonClick(object sender, RoutedEventArgs e)
        {
            Step.ConfirmAction();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            Step.CancelAction();
        }
    }
}
