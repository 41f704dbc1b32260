using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls

{
    /// <summary>
    /// Represents the check step control.
    /// </summary>
    internal partial class CheckStepControl : StepControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckStepControl"/> class.
        /// </summary>
        /// <param name="step">The step.</param>
        internal CheckStepControl(IRecorderStep step)
            : base(step)
        {
            // Loads the XAML layout after StepControl has received the step.
            InitializeComponent();
        }
    }
}
