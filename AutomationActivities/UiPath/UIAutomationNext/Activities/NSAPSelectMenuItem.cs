/*
 * Selects an item from an SAP menu by reusing the item-selection activity and changing only
 * property metadata. Item is relabelled as the menu item. AlterIfDisabled, Target and
 * HealingAgentBehavior are hidden from the property grid. No action override is declared, so
 * execution follows NSelectItem.
 */
using System.ComponentModel;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities
{
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSAPSelectMenuItem)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSAPSelectMenuItem)), LocalizedActivityCategory]
    [ActivityType(SelectionActivityType.SAPSelectMenuItem)]
    public class NSAPSelectMenuItem : NSelectItem
    {
        /// <summary>
        /// This constructor does not chain to the resolver overload. It calls NSelectItem's
        /// parameterless constructor directly.
        /// </summary>
        public NSAPSelectMenuItem()
        {
        }

        internal NSAPSelectMenuItem(IServiceResolver serviceResolver) : base(serviceResolver)
        {
        }

        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertyMenuItem))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertyMenuItemDescription)), LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        public override System.Activities.InArgument<string> Item { get => base.Item; set => base.Item = value; }

        /// <summary>
        /// Hidden from the grid with a null default, so AlterIfDisabled stays unbound unless it is
        /// set outside the property grid.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public override System.Activities.InArgument<bool> AlterIfDisabled { get => base.AlterIfDisabled; set => base.AlterIfDisabled = value; }

        [Browsable(false)]
        public override TargetAnchorable Target { get => base.Target; set => base.Target = value; }

        [Browsable(false)]
        public override System.Activities.InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }
    }
}
