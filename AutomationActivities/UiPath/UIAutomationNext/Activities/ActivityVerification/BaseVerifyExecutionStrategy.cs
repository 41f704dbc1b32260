/*
 * Shared template for verification strategies that run after an activity executes.
 * BeforeExecutionAsync and RunVerificationAsync both reject a null context, or one whose
 * CanExecute is false, before handing off to virtual hooks. RunVerificationAsync repeats the
 * subclass's OnVerificationAsync until it returns Success or Failed, cancellation is requested, or
 * the verification timeout runs out. GetSearchContext builds the search settings that subclasses
 * pass to the activity's SearchAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Activities.ActivityVerification.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.UIAutomationNext.Activities.ActivityVerification
{
    internal abstract class BaseVerifyExecutionStrategy
        : IVerifyExecutionStrategy
    {
        public virtual bool CanExecute(IVerifyExecutionStrategyContext context)
        {
            // Base rule: verification needs a target, and a null context or VerifyContext also
            // yields false instead of throwing.
            return context?.VerifyContext?.Target is not null;
        }

        public virtual bool CanRetryActivity(IVerifyExecutionStrategyContext context)
        {
            return true;
        }

        public Task BeforeExecutionAsync(IVerifyExecutionStrategyContext context,
            CancellationToken token)
        {
            return OnBeforeExecutionAsync(context, token);
        }

        public virtual async Task<bool> RunVerificationAsync(IVerifyExecutionStrategyContext context,
            CancellationToken token)
        {
            EnsureCanExecute(context);

            var verifyContext = context.VerifyContext;
            // The timeout comes from the verification settings, not from the activity's runtime
            // context.
            var timeoutToken = new TimeoutToken(verifyContext.Timeout, token);

            await OnBeforeVerificationAsync(context, token);
            // This is a do-while loop, so at least one attempt runs even if the timeout is zero or
            // already over. FailedWithRetry falls through to the timeout check and starts the next
            // attempt with no wait in between.
            do
            {
                // Cancellation ends verification with false rather than throwing.
                if (token.IsCancellationRequested)
                {
                    return false;
                }

                var result = await OnVerificationAsync(context, token);
                if(result == VerifyExecutionResult.Success)
                {
                    return true;
                }
                else if(result == VerifyExecutionResult.Failed)
                {
                    return false;
                }
            }while(!timeoutToken.IsTimedOut);

            return false;
        }

        protected abstract Task<VerifyExecutionResult> OnVerificationAsync(IVerifyExecutionStrategyContext context,
            CancellationToken token);

        protected virtual Task OnBeforeVerificationAsync(IVerifyExecutionStrategyContext context,
            CancellationToken token)
        {
            EnsureCanExecute(context);

            return Task.CompletedTask;
        }

        protected virtual Task OnBeforeExecutionAsync(IVerifyExecutionStrategyContext context,
            CancellationToken token)
        {
            EnsureCanExecute(context);
            return Task.CompletedTask;
        }

        protected static IRuntimeContext GetSearchContext(IVerifyExecutionStrategyContext context)
        {
            var verifyContext = context.VerifyContext;

            var runtimeContext = context.RuntimeContext;
            // For loose targets an Optional holding null is passed, otherwise plain null, so the
            // two cases reach Clone differently.
            var applicationCard = verifyContext.IsLooseTarget
                ? new Optional<IApplicationCardRuntimeData>(null)
                : null;
            // The clone carries the verification's delay, timeout and loose-target flag, with the
            // Click selection type and an empty Optional for the element.
            return runtimeContext.Clone(
                verifyContext.DelayBefore,
                null,
                SelectionActivityType.Click,
                null,
                verifyContext.Timeout,
                false,
                true,
                verifyContext.IsLooseTarget,
                applicationCard,
                new Optional<UiPath.Core.Activities.IUiElement>(null));
        }

        /// <summary>
        /// Calls the virtual CanExecute, so a subclass override decides when the
        /// InvalidOperationException is thrown.
        /// </summary>
        private void EnsureCanExecute(IVerifyExecutionStrategyContext context)
        {
            if (context is null)
            {
                throw new System.ArgumentNullException(nameof(context));
            }

            if (!CanExecute(context))
            {
                throw new System.InvalidOperationException();
            }
        }
    }
}
