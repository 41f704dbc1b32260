/*
 * Contract for a verify-execution strategy. It checks whether it can run and whether the activity
 * may be retried, runs an async step before execution, and runs an async verification that returns
 * a bool.
 */
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;

internal interface IVerifyExecutionStrategy
{
    bool CanExecute(IVerifyExecutionStrategyContext context);

    bool CanRetryActivity(IVerifyExecutionStrategyContext context);

    Task BeforeExecutionAsync(IVerifyExecutionStrategyContext context, CancellationToken token);

    Task<bool> RunVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token);
}
