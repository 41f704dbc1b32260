/*
 * Reads the message shown in an SAP status bar and exposes its parts as output arguments.
 * ExecuteAsync searches for the target element, passes its node and timeout to the activity action
 * service, and wraps the returned ISAPReadStatusbarResult in a typed ActivityResult. After the
 * base handling, OnEndExecute unwraps that result and writes the type, text, id, number and data
 * to whichever outputs are bound. OutUiElement, Target and HealingAgentBehavior are hidden from
 * the property grid.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.ActivityActions;
using UiPath.UIAutomationNext.Preview.Interfaces;
using UiPath.UIAutomationNext.Properties;
using UiPath.Shared.Activities;

namespace UiPath.UIAutomationNext.Activities
{
    [ActivityType(SelectionActivityType.SAPReadStatusbar), LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.AcitivityNameSAPReadStatusbar)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSAPReadStatusbar))]
    public class NSAPReadStatusbar : TargetBase
    {
        public NSAPReadStatusbar() : this(null)
        {
        }

        internal NSAPReadStatusbar(IServiceResolver serviceResolver) : base(serviceResolver)
        {
        }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageTypeLabel))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageTypeDescription))]
        public OutArgument<string> MessageType { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageTextLabel))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageTextDescription))]
        public OutArgument<string> MessageText { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageIdLabel))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageIdDescription))]
        public OutArgument<string> MessageId { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageNumberLabel))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageNumberDescription))]
        public OutArgument<string> MessageNumber { get; set; }

        /// <summary>
        /// The only array-valued output. It receives the message data items exactly as the service
        /// returns them.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryOutput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageDataLabel))]
        [LocalizedDescription(nameof(UiPath_UIAutomationNext.PropertySAPReadStatusbarMessageDataDescription))]
        public OutArgument<string[]> MessageData { get; set; }

        [Browsable(false)]
        public override OutArgument<UiElement> OutUiElement { get => base.OutUiElement; set => base.OutUiElement = value; }

        [Browsable(false)]
        public override TargetAnchorable Target { get => base.Target; set => base.Target = value; }

        [Browsable(false)]
        public override InArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get => base.HealingAgentBehavior; set => base.HealingAgentBehavior = value; }

        /// <summary>
        /// ActivityStart receives the data before the search runs. NodeX and Timeout are filled in
        /// only after SearchAsync returns the found node.
        /// </summary>
        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

            var data = new SAPReadStatusbarData
            {
                Activity = this
            };

            ActivityStart(runtimeContext, data);

            var search = await SearchAsync(runtimeContext, cancellationToken);

            data.NodeX = search.Target.UiNode;
            data.Timeout = runtimeContext.GetExecuteTimeout();

            var actionResult = await ActivityActionService.Value.SAPReadStatusbarAsync(data, cancellationToken);

            // The generic result keeps the service's answer alongside the node, so OnEndExecute
            // can read it back.
            return new ActivityResult<ISAPReadStatusbarResult>(runtimeContext, data.NodeX, actionResult);
        }

        internal override void OnEndExecute(ActivityContext context, ActivityResult result)
        {
            base.OnEndExecute(context, result);
            // The as cast yields null for a non-generic or differently typed result, which
            // SetOutArguments treats as nothing to write.
            SetOutArguments(context, result as ActivityResult<ISAPReadStatusbarResult>);
        }

        private void SetOutArguments(ActivityContext resumeContext, ActivityResult<ISAPReadStatusbarResult> activityResult)
        {
            var res = activityResult?.Value;

            // With no result, none of the five outputs is written.
            if (res is null)
            {
                return;
            }

            // The null-conditional calls skip outputs that are left unbound. A bound output is
            // always written, even when the matching field is null.
            MessageType?.Set(resumeContext, res.MessageType);
            MessageText?.Set(resumeContext, res.MessageText);
            MessageId?.Set(resumeContext, res.MessageId);
            MessageNumber?.Set(resumeContext, res.MessageNumber);
            MessageData?.Set(resumeContext, res.MessageData);
        }
    }
}
