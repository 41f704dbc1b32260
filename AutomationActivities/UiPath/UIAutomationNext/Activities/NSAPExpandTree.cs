/*
 * Expands a path in an SAP tree control. It reuses the item-selection activity and replaces only
 * its final action step. The inherited Item argument is relabelled as the tree item. The selection
 * data handed over by the base class is copied into an SAPExpandTreeData, with Item becoming Path,
 * and passed to the activity action service.
 */
using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities
{
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSAPExpandTree)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptioNSAPExpandTree)), LocalizedActivityCategory]
    [ActivityType(SelectionActivityType.SAPExpandTree)]
    public class NSAPExpandTree : NSelectItem
    {
        public NSAPExpandTree()
        {
        }

        internal NSAPExpandTree(IServiceResolver serviceResolver) : base(serviceResolver)
        {
        }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyTreeItem))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyTreeItemDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        public override InArgument<string> Item { get => base.Item; set => base.Item = value; }

        /// <summary>
        /// Override of the base item action. Activity, NodeX and Timeout pass through unchanged, so
        /// the expand acts on whichever node the base class resolved and within its timeout.
        /// </summary>
        internal override async Task SelectItemActionAsync(SelectItemData data, CancellationToken token)
        {
            var actionData = new SAPExpandTreeData()
            {
                Activity = data.Activity,
                NodeX = data.NodeX,
                Path = data.Item,
                Timeout = data.Timeout
            };

            await ActivityActionService.Value.SAPExpandTreeAsync(actionData, token);
        }
    }
}
