using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Base of the controls that show a recorder step; the step is their data context.
    /// </summary>
    internal class StepControl : UserControl
    {
        internal StepControl(IRecorderStep step)
        {
            Step = step;
            DataContext = step;
        }

        public IRecorderStep Step { get; }
    }
}
