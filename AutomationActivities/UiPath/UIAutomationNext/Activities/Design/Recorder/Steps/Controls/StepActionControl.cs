namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Base of the controls in which the user confirms or cancels the action of a recorder step.
    /// </summary>
    internal class StepActionControl : ActionControl
    {
        internal StepActionControl(IRecorderStep step)
            : base(step)
        {
        }
    }
}
