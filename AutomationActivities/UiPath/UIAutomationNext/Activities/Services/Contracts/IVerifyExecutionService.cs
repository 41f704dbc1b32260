/*
 * Verification service contract. GetVerifyRuntimeContext yields the IVerifyExecutionRuntimeContext
 * that ExecuteWithVerifyAsync takes, together with the runtime context and data, to return an
 * ExecuteResult.
 */
using System.Threading;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.Services.Contracts
{
    internal interface IVerifyExecutionService
    {
        IVerifyExecutionRuntimeContext GetVerifyRuntimeContext(IActivityContextWrapper activityContext, IRuntimeContext context);

        Task<ExecuteResult> ExecuteWithVerifyAsync(
            IVerifyExecutionRuntimeContext verifyContext,
            IRuntimeContext runtimeContext,
            IActivityData data,
            CancellationToken token);
    }
}
