/*
 * Fills a NetSuite field in a browser, choosing the input technique from the NetSuite framework
 * info on the context. For plain inputs the source value is typed through the driver. For rich
 * text editors the value is set by a script from the JS runner service. ShouldRetryAsync and
 * RetryAsync override the base retry hooks: a retry is wanted when the field's read-back value is
 * valid but not equivalent to the semantic target value. Each retry reruns ExecuteAsyncInternal
 * and then waits a delay that grows with the retry number, up to MaxRetryCount retries.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("NetSuiteTypeIntoStrategy.V1")]
    internal class NetSuiteTypeIntoStrategy : BaseStrategy
    {
        /// <summary>
        /// Step of the linear back-off after a successful retry: the wait is RetryCount times this,
        /// so a RetryCount of 2 waits 200 ms.
        /// </summary>
        private const int SetValueRetryGrowthRateMilliseconds = 100;

        private readonly IExecutionActionService _executionActionService;
        private readonly IActivityActionService _activityActionService;
        private readonly ISemaJsRunnerService _semaJsRunnerService;
        private readonly IDriverService _driverService;

        public NetSuiteTypeIntoStrategy(
            IExecutionActionService executionActionService,
            IActivityActionService activityActionService,
            ISemaJsRunnerService semaJsRunnerService,
            IDriverService driverService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
            _activityActionService = activityActionService;
            _semaJsRunnerService = semaJsRunnerService;
            _driverService = driverService;
        }

        /// <summary>
        /// Caps how many retries the base strategy performs for this field.
        /// </summary>
        protected override int MaxRetryCount => 2;

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            // Unlike the NetSuite datepicker strategy, a non-NetSuite framework here gives
            // IncompatibleStrategy rather than Fail, the same as a non-browser or cancelled run.
            if (!context.IsBrowser || token.IsCancellationRequested ||
                context.GetFrameworkType() != DOMFrameworkType.NetSuite)
            {
                return SemanticResultCode.IncompatibleStrategy;
            }

            return await TryExecuteAsync(context, token) ? SemanticResultCode.Success : SemanticResultCode.Fail;
        }

        /// <summary>
        /// An unreadable value never triggers a retry, because there is nothing to compare; a
        /// readable one triggers a retry only when it differs from the semantic target value.
        /// </summary>
        protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
        {
            if (!result.TargetValue.IsValid)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(!result.TargetValue.Value.IsEquivalent(result.SemanticTargetValue));
        }

        protected override async Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
        {
            var result = await ExecuteAsyncInternal(context, token);
            // The delay is spent only after a successful rerun; a failed rerun returns its code at
            // once.
            if (result.IsSuccesfull())
            {
                await Task.Delay(retryContext.RetryCount * SetValueRetryGrowthRateMilliseconds, token);
            }

            return result;
        }

        /// <summary>
        /// Without NetSuite framework info on the context, the field is handled as a simple input.
        /// </summary>
        private async Task<bool> TryExecuteAsync(IExecutionContext context, CancellationToken token)
        {
            var inputType = NetSuiteInputType.Simple;
            if (context.TryGetFrameworkInfo<NetSuiteFrameworkInfo>(out var info))
            {
                inputType = info.InputType;
            }

            // A disabled field counts as done without typing, so the run reports Success.
            if (_driverService.GetAttribute<bool>(context.TargetNode, UiNodeAttribute.Disabled))
            {
                return true;
            }

            // An input type other than Simple or RichText yields false, which ExecuteAsyncInternal
            // reports as Fail.
            return inputType switch
            {
                NetSuiteInputType.Simple => await TryExecuteSimpleInputAsync(context, token),
                NetSuiteInputType.RichText => await TryExecuteRichTextEditorAsync(context, token),
                _ => false
            };
        }

        /// <summary>
        /// Types the raw source value, unformatted, using the driver input method, then clears
        /// focus; it returns true whenever no exception is thrown.
        /// </summary>
        private async Task<bool> TryExecuteSimpleInputAsync(IExecutionContext context, CancellationToken token)
        {
            var valueToType = context.Matching.SourceElement.Value;
            await _activityActionService.TypeIntoAsync(ActivityActionHelpers.GetTypeIntoData(context.TargetNode, InputMethod.Driver, valueToType), token);

            token.ThrowIfCancellationRequested();
            await _executionActionService.TryClearFocusAsync(context, token);

            return true;
        }

        private async Task<bool> TryExecuteRichTextEditorAsync(IExecutionContext context, CancellationToken token)
        {
            var valueToType = context.Matching.SourceElement.Value;

            // A false result from the script is raised as a NetSuite framework exception instead
            // of returning false, so it surfaces as an error rather than as a Fail code.
            if (!await _semaJsRunnerService.SetNetSuiteRichTextValue(context.TargetNode, valueToType))
            {
                throw new FrameworkExecutionException(DOMFrameworkType.NetSuite);
            }

            token.ThrowIfCancellationRequested();
            await _executionActionService.TryClearFocusAsync(context, token);

            return true;
        }
    }
}
