/*
 * Records a choice from an SAP menu. Unlike the toolbar step, it does not extend the base
 * select-item data; it builds a fresh record whose target is the top-level window containing the
 * recorded node, with the chosen item and a fixed timeout.
 */
using System.Activities;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Steps.Controls;
using UiPath.Core;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using System.Windows.Controls;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.Steps
{
    internal class SAPSelectMenuItemStep : SelectItemStep
    {
        public SAPSelectMenuItemStep(RecorderStepParameters parameters) : base(parameters)
        {
        }

        public override IActivityData GetActivityData()
        {
            // The menu is addressed through its top-level window. If none is found for UiNode, no
            // data can be built and the step fails with RecorderStepActivityDataException.
            var topLevel = DriverService.TryGetTopLevelWindow(UiNode, false);
            if (topLevel is null)
                throw new UiPath.UIAutomationNext.Exceptions.RecorderStepActivityDataException(UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext.TopLevelWindowNotFound);

            var menuData = new UIAutomationNext.Models.ActivityActions.SelectItemData();
            menuData.NodeX = topLevel;
            menuData.Item = SelectedItem;
            menuData.Timeout = 5000;
            return menuData;
        }

        protected override Activity GetActivity()
        {
            return CreateActivity<NSAPSelectMenuItem>();
        }
    }
}
