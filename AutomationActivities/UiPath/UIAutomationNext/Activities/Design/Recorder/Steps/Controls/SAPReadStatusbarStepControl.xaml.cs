namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    internal partial class SAPReadStatusbarStepControl : StepControl
    {
        /// <summary>
        /// Step view holding the status bar's type, text and data outputs.
        /// </summary>
        internal SAPReadStatusbarStepControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }
    }
}
