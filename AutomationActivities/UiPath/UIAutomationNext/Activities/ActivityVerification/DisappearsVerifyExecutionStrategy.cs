/*
 * Verifies that the target element has gone away. Each attempt searches with a zero timeout, so it
 * checks once instead of waiting, and the base loop keeps polling while the element is still
 * found.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal class DisappearsVerifyExecutionStrategy : BaseVerifyExecutionStrategy
    {
        protected override async Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            var runtimeContext = GetVerificationSearchContext(context);
            var searchResult = await context.Activity.SearchAsync(
                                runtimeContext,
                                context.VerifyContext.Target, token);
            // A found target means it is not gone yet, so FailedWithRetry keeps polling. Only a
            // null target gives Success, and running out of time makes the base loop return false.
            return searchResult?.Target is null
                    ? VerifyExecutionResult.Success
                    : VerifyExecutionResult.FailedWithRetry;
            
        }

        protected static IRuntimeContext GetVerificationSearchContext(IVerifyExecutionStrategyContext context)
        {
            var runtimeContext = GetSearchContext(context);
            runtimeContext.Timeout = 0;
            return runtimeContext;
        }
    }
}
