/*
 * Step control for a get-text step that passes the step to StepControl and then loads its XAML
 * layout.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    internal partial class GetTextStepControl : StepControl
    {
        internal GetTextStepControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }
    }
}
