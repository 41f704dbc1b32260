/*
 * Limits the datepicker type-into strategy to Workday pages in a browser. Non-browser contexts,
 * already cancelled runs and other frameworks are reported as incompatible, and everything else
 * goes to the base strategy. The calendar path is switched off for every date type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("WorkdayTypeIntoDatepickerStrategy.V1")]
    internal class WorkdayTypeIntoDatepickerStrategy : TypeIntoDatepickerStrategy
    {
        public WorkdayTypeIntoDatepickerStrategy(IDriverService driverService, IExecutionActionService executionActionService, IExecutionUtilsService executionUtilsService, IExecutionDatepickerService datepickerExecutionActionService, ISemaJsRunnerService semaJsRunnerService, IExecutionInteractionService executionInteractionService, IDOMExtractLiveValueService liveValueService)
            : base(driverService, executionActionService, executionUtilsService, datepickerExecutionActionService, semaJsRunnerService, executionInteractionService, liveValueService)
        {
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            // A token that is already cancelled is reported as IncompatibleStrategy, not as an
            // exception.
            if (!context.IsBrowser || token.IsCancellationRequested)
                return SemanticResultCode.IncompatibleStrategy;

            if (context.GetFrameworkType() != DOMFrameworkType.Workday)
                return SemanticResultCode.IncompatibleStrategy;

            return await base.ExecuteAsyncInternal(context, token); // Call base strategy
        }

        /// <summary>
        /// Returning false for every DateTimeType stops the base strategy from choosing the
        /// calendar for any date type.
        /// </summary>
        protected override bool CanExecuteUsingCalendar(DateTimeType type)
        {
            return false;
        }
    }
}
