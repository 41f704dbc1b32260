/*
 * Runs the generic web select-item flow only on Coupa pages whose framework info asks for an extra
 * click on select, and otherwise reports the strategy as incompatible. Selecting an option clicks
 * it once and, if the option is still visible afterwards, clicks it a second time. All other
 * behaviour comes from the generic web strategy.
 */
using System.Threading.Tasks;
using System.Threading;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [global::UiPath.Semantic.Activities.Execution.Engine.Contracts.ExecutionStrategy("CoupaSelectItemStrategy.V1")]
    internal class CoupaSelectItemStrategy : GenericWebSelectItemStrategy
    {
        public CoupaSelectItemStrategy(IExecutionActionService executionActionService, IExecutionUtilsService executionUtilsService, IActivityActionService activityActionService, IDriverService driverService, IDriverAsyncService driverAsyncService, ISemaJsRunnerService jsRunner, IExecutionInteractionService executionInteractionService, IDOMExtractLiveValueService liveValueService, ITaggedLoggerFactory factory)
            : base(executionActionService, executionUtilsService, activityActionService, driverService, driverAsyncService, jsRunner, executionInteractionService, liveValueService, factory) { }

        /// <summary>
        /// Multi-select is reported as unsupported, so only one item is selected.
        /// </summary>
        public override bool IsMultiSelectSupported { get { return false; } }

        protected async override Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            // Standard dropdown from template: there are 2 clicks required
            // and we need to click twice to trigger the event
            var isNativeSelect = context.TryGetFrameworkInfo<CoupaFrameworkInfo>(out var coupaInfo) && coupaInfo!.RequiresAdditionalClickOnSelect;
            // Both a missing Coupa framework info and a false RequiresAdditionalClickOnSelect end
            // here; coupaInfo is only read after TryGetFrameworkInfo has succeeded.
            if (!isNativeSelect)
                return SemanticResultCode.IncompatibleStrategy;

            return await base.ExecuteAsyncInternal(context, token);
        }

        public override async Task<bool> SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token)
        {
            var isClicked = await ExecutionActionService.ClickAsync(dropdownOption, context.InputMethod, token);
            if (!isClicked)
                return false;

            // If the option has disappeared after the first click, that click's success is
            // returned unchanged. If it is still visible, the result of a second click is returned
            // instead.
            if (DriverService.IsVisible(dropdownOption))
                isClicked = await ExecutionActionService.ClickAsync(dropdownOption, context.InputMethod, token);

            return isClicked;
        }
    }
}
