using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    /// <summary>
    /// Verifies Type Into on its own, with no verification target: the element typed into must
    /// hold the typed text afterwards.
    /// </summary>
    internal class TypeIntoVerifyExecutionStrategy : BaseVerifyExecutionStrategy
    {
        private readonly IDriverService _driverService;
        private readonly IDriverAsyncService _driverAsyncService;

        public TypeIntoVerifyExecutionStrategy(IDriverService driverService, IDriverAsyncService driverAsyncService)
        {
            _driverService = driverService;
            _driverAsyncService = driverAsyncService;
        }

        /// <summary>
        /// Needs no verification target, only the typed text.
        /// </summary>
        public override bool CanExecute(IVerifyExecutionStrategyContext context) => context?.Data is ITypeIntoData;

        /// <summary>
        /// Replaces the base loop with a single check: no retries, no timeout, and no target check.
        /// </summary>
        public override Task<bool> RunVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token) =>
            VerifyAsync(context, token);

        /// <summary>
        /// Only the base loop calls this, and this class bypasses that loop. Failed would end such
        /// a loop at once.
        /// </summary>
        protected override Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context, CancellationToken token) =>
            Task.FromResult(VerifyExecutionResult.Failed);

        /// <summary>
        /// Nothing is captured before typing, and the base target check is skipped.
        /// </summary>
        protected override Task OnBeforeExecutionAsync(IVerifyExecutionStrategyContext context, CancellationToken token) => Task.CompletedTask;

        private async Task<bool> VerifyAsync(IVerifyExecutionStrategyContext context, CancellationToken token)
        {
            // EnsureCanExecute is not called here, so Data that is not ITypeIntoData throws
            // InvalidCastException.
            var data = (ITypeIntoData)context.Data;
            var node = data.NodeX;
            // With no typed text there is nothing to look for, so the verification fails.
            if (node is null || !_driverService.IsValid(node) || string.IsNullOrEmpty(data.Text))
            {
                return false;
            }

            var texts = await _driverAsyncService.GetTextAsync(new[] { node }, GetTextMethod.Default, token);
            // A case-sensitive substring match. Typing "abc" passes if the field reads "xabcx",
            // but not if it reads "ABC".
            return texts != null && texts.TryGetValue(node, out var text) && text?.Contains(data.Text) == true;
        }
    }
}
