/*
 * Verifies that the target element is present after the activity runs. A single search using the
 * verification timeout either finds the element and returns Success, or returns Failed, which ends
 * verification at once, so the base retry loop never repeats.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal class AppearsVerifyExecutionStrategy : BaseVerifyExecutionStrategy
    {
        protected override async Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            var runtimeContext = GetSearchContext(context);
            var searchResult = await context.Activity.SearchAsync(
                runtimeContext,
                context.VerifyContext.Target, token);
            return searchResult?.Target is null
                ? VerifyExecutionResult.Failed
                : VerifyExecutionResult.Success;
        }
    }
}
