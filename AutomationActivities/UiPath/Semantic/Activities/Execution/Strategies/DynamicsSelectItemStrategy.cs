/*
 * Runs the generic web select-item flow only on Dynamics Finance pages and returns
 * IncompatibleStrategy for any other framework. Before the base flow runs, the Dynamics settings
 * are loaded from server configuration, falling back to defaults when none are returned. After an
 * option is clicked, a confirm button is looked up by the configured selector under the option's
 * frame parent, or under the target app if there is no frame parent. The button is clicked when it
 * is found. The strategy also reports to the base flow that items are virtualized, that
 * multi-select is unsupported and that the click point is used only when available.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [global::UiPath.Semantic.Activities.Execution.Engine.Contracts.ExecutionStrategy("DynamicsSelectItemStrategy.V1")]
    internal class DynamicsSelectItemStrategy : GenericWebSelectItemStrategy
    {
        // Heuristically, dynamics have another 'Apply' button that needs to be clicked or the selection will not be confirmed.
        private readonly IServerConfigurationService _serverConfigurationService;
        /// <summary>
        /// Assigned on each ExecuteAsyncInternal run and read by SelectOptionAsync, so selection
        /// relies on ExecuteAsyncInternal having run first on this instance.
        /// </summary>
        private DynamicsConfig _dynamicsConfig;

        public DynamicsSelectItemStrategy(IExecutionActionService executionActionService, IExecutionUtilsService executionUtilsService,
            IActivityActionService activityActionService, IDriverService driverService, IDriverAsyncService driverAsyncService, ISemaJsRunnerService jsRunner,
            IServerConfigurationService serverConfigurationService, IExecutionInteractionService executionInteractionService, IDOMExtractLiveValueService liveValueService, ITaggedLoggerFactory factory)
            : base(executionActionService, executionUtilsService, activityActionService, driverService, driverAsyncService, jsRunner, executionInteractionService, liveValueService, factory)
        {
            _serverConfigurationService = serverConfigurationService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            if (context.GetFrameworkType() != DOMFrameworkType.DynamicsFinance)
                return SemanticResultCode.IncompatibleStrategy;

            var dynamicsOptions = await _serverConfigurationService.GetAsync<DynamicsConfig>(ServerConfigurationKey.DynamicsConfig, token);
            // A missing configuration yields a default-constructed DynamicsConfig, so the selector
            // read during selection never goes through a null config.
            _dynamicsConfig = dynamicsOptions ?? new DynamicsConfig();

            return await base.ExecuteAsyncInternal(context, token);
        }

        public override async Task<bool> SelectOptionAsync(IUiNodeX dropdownOption, IExecutionContext context, CancellationToken token)
        {
            var isClicked = await ExecutionActionService.ClickAsync(dropdownOption, context.InputMethod, token);
            if (!isClicked)
                return false;

            var parent = DriverService.GetFrameParent(dropdownOption) ?? context.TargetApp;
            // The search is scoped to the option's frame when it has one. A null result is handled
            // by the check below.
            var confirmDropdown = DriverService.FindFirstDescendant(parent, _dynamicsConfig.DropdownConfirmButtonSelector)!;
            // Cancellation is checked between the search and the confirm click.
            token.ThrowIfCancellationRequested();

            // When no confirm button is found, the option click's success is returned on its own.
            // Otherwise the confirm click's result decides.
            if (confirmDropdown is not null)
                isClicked = await ExecutionActionService.ClickAsync(confirmDropdown, context.InputMethod, token);

            return isClicked;
        }

        public override bool UsesItemVirtualization => true;

        public override bool IsMultiSelectSupported { get { return false; } }

        protected override bool UseClickPointOnlyWhenAvailable => true;
    }
}
