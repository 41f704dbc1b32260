/*
 * Records a click on an SAP toolbar button as an item-selection step: it reuses its base class's
 * select-item recording flow, but creates an NSAPClickToolbarButton activity and fixes the timeout
 * of the gathered data.
 */
using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using System.Windows.Controls;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    internal class SAPClickToolbarButtonStep : SelectItemStep
    {
        public SAPClickToolbarButtonStep(RecorderStepParameters parameters) : base(parameters)
        {
        }

        protected override Activity GetActivity()
        {
            return CreateActivity<NSAPClickToolbarButton>();
        }

        public override IActivityData GetActivityData()
        {
            var data = base.GetActivityData() as UIAutomationNext.Models.ActivityActions.SelectItemData;
            // Replaces whatever timeout the base data carried with a fixed 5000.
            data.Timeout = 5000;
            return data;
        }
    }
}
