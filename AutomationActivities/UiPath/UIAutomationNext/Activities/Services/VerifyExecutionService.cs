/*
 * Runs a verifiable activity, then checks that its effect happened, retrying until the check
 * passes or a limit is reached. GetVerifyRuntimeContext turns the activity's verify options into a
 * runtime context and registers it with the activity monitor. A null context makes
 * ExecuteWithVerifyAsync run the activity once without checks. Each attempt gets a strategy from
 * the factory, lets it prepare, runs the activity with the remaining time as its wait, and asks
 * the strategy to verify. A failed check ends in a cancelled result, a thrown exception, or
 * another attempt.
 */
using System;
using System.Activities;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services
{
    internal class VerifyExecutionService : IVerifyExecutionService
    {
        private readonly IVerifyExecutionStrategyFactory _strategyFactory;
        private readonly IRuntimeActivityMonitorService _runtimeActivityMonitorService;
        private readonly IRuntimeTargetArgumentsResolver _runtimeTargetArgumentsResolver;
        private readonly IDriverService _driverService;


        public VerifyExecutionService(
            IVerifyExecutionStrategyFactory strategyFactory,
            IRuntimeActivityMonitorService runtimeActivityMonitorService,
            IRuntimeTargetArgumentsResolver runtimeTargetArgumentsResolver,
            IDriverService driverService)
        {
            _strategyFactory = strategyFactory;
            _runtimeActivityMonitorService = runtimeActivityMonitorService;
            _runtimeTargetArgumentsResolver = runtimeTargetArgumentsResolver;
            _driverService = driverService;
        }

        public IVerifyExecutionRuntimeContext GetVerifyRuntimeContext(IActivityContextWrapper activityContext, IRuntimeContext context)
        {
            var verifyContext = GetVerifyExecutionRuntimeContext(activityContext, context, _runtimeTargetArgumentsResolver);
            _runtimeActivityMonitorService.SetVerification(context, verifyContext);
            return verifyContext;
        }

        public async Task<ExecuteResult> ExecuteWithVerifyAsync(
            IVerifyExecutionRuntimeContext verifyContext,
            IRuntimeContext runtimeContext,
            IActivityData data,
            CancellationToken token)
        {
            // The activity must implement IVerifyExecutionActivity; otherwise the cast throws,
            // even when no verification is configured.
            var activity = (IVerifyExecutionActivity)runtimeContext.Activity;

            if (verifyContext == null)
            {
                return await activity.ExecuteAsync(runtimeContext, data, token);
            }

            return await ExecuteWithVerifyInternalAsync(activity, runtimeContext, verifyContext, data, token);
        }

        private async Task<ExecuteResult> ExecuteWithVerifyInternalAsync(
            IVerifyExecutionActivity activity,
            IRuntimeContext context,
            IVerifyExecutionRuntimeContext verifyContext,
            IActivityData data,
            CancellationToken token)
        {
            // One timeout, taken from the activity's runtime context, covers all attempts
            // together.
            var timeoutToken = new TimeoutToken(context.Timeout, token);

            while (true)
            {
                // A configured verify target selects a strategy by mode; without a target, the
                // activity's own automatic strategy is used.
                var verifyStrategy = verifyContext.Target != null
                    ? _strategyFactory.GetVerifyExecutionStrategy(verifyContext.Mode)
                    : _strategyFactory.GetAutoVerifyExecutionStrategy(activity);

                if (verifyStrategy == null)
                {
                    // Reached for a mode the factory does not map, or for an activity without an
                    // automatic strategy.
                    throw new InvalidOperationException();
                }

                // The strategy context is disposed at the end of every attempt, including on
                // return or throw.
                using var strategyContext = new VerifyExecutionStrategyContext(activity, data, context, verifyContext);

                if (!verifyStrategy.CanExecute(strategyContext))
                {
                    throw new InvalidOperationException();
                }

                await verifyStrategy.BeforeExecutionAsync(strategyContext, token);

                // Each attempt waits only for the time left; for example, a 30000 ms timeout with
                // 12000 ms already spent gives an InitWaitTime of 18000.
                context = context.Clone(InitWaitTime: timeoutToken.GetRemainingMilliseconds());
                // The strategy must see the same context that the activity runs with.
                strategyContext.RuntimeContext = context;

                var result = await activity.ExecuteAsync(context, data, token);

                // A non-Ok execution result is returned as is and is never verified.
                if (result != ExecuteResult.Ok)
                {
                    return result;
                }

                var resultVerified = await verifyStrategy.RunVerificationAsync(strategyContext, token);

                if (resultVerified)
                {
                    return ExecuteResult.Ok;
                }

                // Cancellation is checked only after a failed verification, and it is reported as
                // a result rather than an exception.
                if (token.IsCancellationRequested)
                {
                    return ExecuteResult.Canceled;
                }

                // No retry when time is up, retry is disabled, the strategy refuses, or the node
                // acted on is no longer valid.
                if (timeoutToken.IsTimedOut
                    || !verifyContext.IsRetryEnabled
                    || !verifyStrategy.CanRetryActivity(strategyContext)
                    || !IsExecutionNodeValid(data))
                {
                    Exception e = null;
                    if (verifyStrategy is IVerifyExecutionExceptionProvider exceptionProvider)
                    {
                        e = exceptionProvider.GetCustomException(strategyContext);
                    }

                    // A strategy that provides its own exception decides what is thrown; otherwise
                    // a VerifyActivityExecutionException is used.
                    throw e ?? new VerifyActivityExecutionException();
                }

                // The retry starts with its execution counter reset to 0 and the remaining time as
                // its wait.
                context = context.Clone(executionCounter: 0, InitWaitTime: timeoutToken.GetRemainingMilliseconds());
            }
        }

        private bool IsExecutionNodeValid(IActivityData data)
        {
            // An activity without a node has nothing that can go stale, so it counts as valid.
            return data.NodeX == null || _driverService.IsValid(data.NodeX);
        }

        private static IVerifyExecutionRuntimeContext GetVerifyExecutionRuntimeContext(
            IActivityContextWrapper context,
            IRuntimeContext runtimeContext,
            IRuntimeTargetArgumentsResolver runtimeTargetArgumentsResolver)
        {
            // Returns null, meaning no verification, unless the activity is verifiable, has
            // options, and has either a verify target or an automatic strategy.
            if (runtimeContext.Activity is not IVerifyExecutionActivity verifyActivityExecutionOptions)
            {
                return null;
            }

            var options = verifyActivityExecutionOptions.VerifyOptions;

            if (options == null)
            {
                return null;
            }

            var isAutoVerifyExecutionActivity = verifyActivityExecutionOptions is IAutoVerifyExecutionActivity;

            if (options.Target == null && !isAutoVerifyExecutionActivity)
            {
                return null;
            }

            // Property settings are applied and the target's arguments are resolved before any
            // option value below is read.
            context.ApplyPropertySettings(options);
            runtimeTargetArgumentsResolver.ResolveArguments(options.Target, context);

            // Defaults when unset are retry on, a 10000 ms timeout, and a delay before of 0.3 s,
            // which is 300 ms. ExpectedText is filled only for type-into options.
            return new VerifyExecutionRuntimeContext
            {
                Target = options.Target,
                Mode = options.Mode,
                IsRetryEnabled = options.Retry?.Get(context) ?? true,
                IsLooseTarget = options.IsLoose,
                Timeout = options.Timeout?.GetAsMilliseconds(context) ?? 10000,
                DelayBefore = GetAsMillisecondsWithDefault(options.DelayBefore, context, 0.3),
                ExpectedText = (options as VerifyExecutionTypeIntoOptions)?.ExpectedText?.Get(context),
                IsAutoAvailable = isAutoVerifyExecutionActivity,
                DisplayName = options.DisplayName
            };
        }

        private static int GetAsMillisecondsWithDefault(InArgument<double> inArgument, IActivityContextWrapper context, double defaultValue = 0)
        {
            // Seconds are converted to whole milliseconds by truncation; for example, 1.5 gives
            // 1500. An argument with no expression uses the default instead of being evaluated.
            return (int)((inArgument?.Expression == null ? defaultValue : inArgument.Get(context)) * 1000);
        }
    }
}
