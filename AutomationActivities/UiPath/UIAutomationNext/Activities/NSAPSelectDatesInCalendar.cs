/*
 * Selects dates in an SAP calendar control found by the usual target search. ExecuteAsync reads
 * all six inputs into one SAPSelectDatesInCalendarData: the selection type, a single date, a start
 * and end date, and a year and week. It then searches for the target, adds its node and timeout,
 * and awaits the activity action service. The result carries only the node. This class does not
 * branch on the selection type.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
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
    [ActivityType(SelectionActivityType.SAPSelectDatesInCalendar), LocalizedActivityCategory]
    [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.ActivityNameSAPSelectDatesInCalendar)), LocalizedDescription(nameof(UiPath_UIAutomationNext.ActivityDescriptionSAPSelectDatesInCalendar))]
    public class NSAPSelectDatesInCalendar : TargetBase
    {
        public NSAPSelectDatesInCalendar() : this(null)
        {
        }

        internal NSAPSelectDatesInCalendar(IServiceResolver serviceResolver) : base(serviceResolver)
        {
        }

        /// <summary>
        /// Selection mode sent to the service together with every other input. Nothing in this
        /// class interprets it.
        /// </summary>
        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarSelect))]
        [DefaultValue(null)]
        public InArgument<NDateSelectionType> SelectType { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarDate))]
        [DefaultValue(null)]
        public InArgument<DateTime> Date { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarStartDate))]
        [DefaultValue(null)]
        public InArgument<DateTime> StartDate { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarEndDate))]
        [DefaultValue(null)]
        public InArgument<DateTime> EndDate { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarYear))]
        [DefaultValue(null)]
        public InArgument<int> Year { get; set; }

        [LocalizedCategory(nameof(UiPath_UIAutomationNext.CategoryInput))]
        [LocalizedDisplayName(nameof(UiPath_UIAutomationNext.PropertySAPSelectDatesInCalendarWeek))]
        [DefaultValue(null)]
        public InArgument<int> Week { get; set; }

        internal override async Task<ActivityResult> ExecuteAsync(IActivityContextWrapper context, CancellationToken cancellationToken)
        {
            var runtimeContext = PrepareRuntimeContext(context, cancellationToken);

            // Every input is read regardless of SelectType, so inputs that do not apply are still
            // evaluated and sent.
            var data = new SAPSelectDatesInCalendarData()
            {
                Activity = this,
                SelectType = SelectType.Get(context),
                Date = Date.Get(context),
                StartDate = StartDate.Get(context),
                EndDate = EndDate.Get(context),
                Year = Year.Get(context),
                Week = Week.Get(context)
            };

            ActivityStart(runtimeContext, data);

            // The calendar element is located only after the inputs are gathered and ActivityStart
            // has run. Its node becomes NodeX.
            var search = await SearchAsync(runtimeContext, cancellationToken);

            data.NodeX = search.Target.UiNode;
            // The timeout is taken from the runtime context and passed to the calendar action
            // itself.
            data.Timeout = runtimeContext.GetExecuteTimeout();

            await ActivityActionService.Value.SAPSelectDatesInCalendarAsync(data, cancellationToken);

            // No output argument is produced. The result holds only the calendar node.
            return new ActivityResult(runtimeContext, data.NodeX);
        }
    }
}
