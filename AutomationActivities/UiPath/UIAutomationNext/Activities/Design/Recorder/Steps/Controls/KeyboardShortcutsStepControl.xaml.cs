/*
 * Step control for a keyboard-shortcuts step. The StepControl base receives the step, and
 * InitializeComponent then builds the layout defined in XAML.
 */
namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls
{
    /// <summary>
    /// Interaction logic for KeyboardShortcutsStepControl.xaml
    /// </summary>
    internal partial class KeyboardShortcutsStepControl : StepControl
    {
        internal KeyboardShortcutsStepControl(IRecorderStep step)
            : base(step)
        {
            InitializeComponent();
        }
    }
}
