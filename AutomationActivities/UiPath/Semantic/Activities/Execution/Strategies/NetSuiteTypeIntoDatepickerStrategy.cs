/*
 * Types a date into a NetSuite datepicker field in a browser. It uses the date text that the
 * shared datepicker base prepares from the context, and falls back to the raw source value when
 * that text is empty. The checks run in order: a non-browser or cancelled run reports
 * IncompatibleStrategy, a non-NetSuite framework reports Fail, and a disabled target reports
 * Success without typing. Typing goes through the activity action service with the driver input
 * method, and focus is cleared afterwards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("NetSuiteTypeIntoDatepickerStrategy.V1")]
    internal class NetSuiteTypeIntoDatepickerStrategy : BaseTypeIntoDatepickerStrategy
    {
        private readonly IExecutionActionService _executionActionService;
        private readonly IActivityActionService _activityActionService;
        private readonly IDriverService _driverService;

        public NetSuiteTypeIntoDatepickerStrategy(
            IExecutionActionService executionActionService,
            IActivityActionService activityActionService,
            IDriverService driverService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
            _activityActionService = activityActionService;
            _driverService = driverService;
        }

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            // A cancelled token is reported as IncompatibleStrategy rather than thrown, so nothing
            // is typed once the token has fired.
            if (!context.IsBrowser || token.IsCancellationRequested)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            if (context.GetFrameworkType() != DOMFrameworkType.NetSuite)
            {
                return SemanticResultCode.Fail;
            }

            // A disabled field cannot take input, so it counts as done and its value is left
            // untouched.
            if (_driverService.GetAttribute<bool>(context.TargetNode, UiNodeAttribute.Disabled))
            {
                return SemanticResultCode.Success;
            }

            // Only the formatted text from the base tuple is used here; the parsed DateTime it
            // also returns is discarded.
            var (valueToType, _) = GetValueToType(context);

            if (!valueToType.IsNullOrEmpty())
            {
                await _activityActionService.TypeIntoAsync(ActivityActionHelpers.GetTypeIntoData(context.TargetNode, InputMethod.Driver, valueToType), token);
            }
            else
            {
                await _activityActionService.TypeIntoAsync(ActivityActionHelpers.GetTypeIntoData(context.TargetNode, InputMethod.Driver, context.Matching.SourceElement.Value), token);
            }

            // A cancelled run stops here, after typing, and focus stays on the field.
            token.ThrowIfCancellationRequested();
            await _executionActionService.TryClearFocusAsync(context, token);

            return SemanticResultCode.Success;
        }
    }
}
