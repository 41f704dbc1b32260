/*
 * Records a read of the SAP status bar as a step with no item selection of its own. Initialize
 * builds the NSAPReadStatusbar activity, inserts it into the workflow, then sets up the optional
 * UI controls and the display name.
 */
using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    internal class SAPReadStatusbarStep : RecorderStep
    {
        NSAPReadStatusbar _activity;

        public SAPReadStatusbarStep(RecorderStepParameters parameters) : base(parameters)
        {
        }

        public override void Initialize()
        {
            _activity = CreateActivity<NSAPReadStatusbar>();

            ModelItem = InsertionContainer.Add(_activity);

            // When control creation is disabled, the activity is still inserted and named; only
            // the action and step controls are skipped.
            if (!DisableControlCreation)
            {
                ActionControl = new SAPReadStatusbarActionControl(this);
                StepControl = new SAPReadStatusbarStepControl(this);
            }

            DisplayName = GetDisplayName(_activity);
        }
    }
}
