using System;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    /// <summary>
    /// The state of one verification attempt; disposing it releases what its cache holds, such as
    /// the image captured before the action.
    /// </summary>
    internal class VerifyExecutionStrategyContext : IVerifyExecutionStrategyContext
    {
        public VerifyExecutionStrategyContext(IVerifyExecutionActivity activity, IActivityData data, IRuntimeContext runtimeContext, IVerifyExecutionRuntimeContext verifyContext)
        {
            Activity = activity;
            Data = data;
            RuntimeContext = runtimeContext;
            VerifyContext = verifyContext;
        }

        public IVerifyExecutionActivity Activity { get; }

        public IActivityData Data { get; }

        public IRuntimeContext RuntimeContext { get; set; }

        public IVerifyExecutionRuntimeContext VerifyContext { get; }

        public IVerifyExecutionCache Cache { get; set; }

        public void Dispose()
        {
            (Cache as IDisposable)?.Dispose();
            Cache = null;
        }
    }
}
