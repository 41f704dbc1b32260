namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    internal partial class TypeIntoStepControl : StepControl
    {
        /// <summary>
        /// Step view whose layout holds only the text to type.
        /// </summary>
        internal TypeIntoStepControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }
    }
}
