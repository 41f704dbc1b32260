/*
 * Runs one field-filling strategy and then checks the live field. ExecuteAsync calls the
 * subclass's ExecuteAsyncInternal, reads the target's current value through the live-value
 * service, and re-executes through RetryAsync for as long as ShouldRetryAsync asks for it. It then
 * compares the field with the expected value in ValidateField. Subclasses supply the action and
 * can override the retry limit, the feature flags, the retry test, the retry action and the
 * validation rule. A failed action still goes on to checking if a popup is seen to close, and
 * focus is cleared after such a popup before the next read or retry.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Utils;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    internal abstract class BaseStrategy : IStrategy
    {
        /// <summary>
        /// Passed to Retry&lt;bool&gt;.DoAsync around each read-and-decide step. It is separate
        /// from MaxRetryCount, which bounds re-executions.
        /// </summary>
        private const int ValidationRetryCount = 3;

        private readonly IExecutionActionService _executionActionService;
        private readonly IExecutionInteractionService _executionInteractionService;
        private readonly IDOMExtractLiveValueService _liveValueService;

        protected BaseStrategy(
            IExecutionActionService executionActionService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
        {
            _executionActionService = executionActionService;
            _executionInteractionService = executionInteractionService;
            _liveValueService = liveValueService;
        }

        /// <summary>
        /// These flags are tested with HasFlag below. Only the exact value None skips reading and
        /// validation entirely.
        /// </summary>
        protected virtual StrategyFeatures Features =>
            StrategyFeatures.ShouldRetry |
            StrategyFeatures.ShouldValidate;

        /// <summary>
        /// Upper bound on RetryAsync calls. The loop counter runs from 1 to MaxRetryCount and
        /// reaches MaxRetryCount + 1 only when every pass asked for another retry.
        /// </summary>
        protected virtual int MaxRetryCount => 5;

        public async Task<StrategyExecutionResult> ExecuteAsync(IExecutionContext context, CancellationToken token)
        {
            var executionResultCode = await ExecuteAsyncInternal(context, token);

            if (!executionResultCode.IsSuccesfull())
            {
                // An incompatible strategy fails at once, with no popup wait, unlike other
                // failures.
                if (executionResultCode == SemanticResultCode.IncompatibleStrategy)
                    return StrategyExecutionResult.Failed(executionResultCode);

                // For other failures the field is still checked, but only if a popup was seen to
                // close; otherwise the original failure code is returned.
                var popupDisappearResult = await WaitPopupDisappearAsync(context, token);

                if (!popupDisappearResult)
                {
                    return StrategyExecutionResult.Failed(executionResultCode);
                }
            }

            // With no features, the result carries no field state and is reported as Unvalidated.
            if (Features == StrategyFeatures.None)
                return StrategyExecutionResult.Executed(null, FieldValidationResultCode.Unvalidated);


            var fieldExecutionResult = FieldExecutionResult.Unknown();
            int retryCount;
            for (retryCount = 1; retryCount <= MaxRetryCount; retryCount++)
            {
                var shouldRetry = false;

                // Reads the live field and decides whether to retry. The delegate returns true
                // once no retry is wanted, and the values it assigns on its last run are what the
                // loop reads next.
                await Retry<bool>.DoAsync(
                        async () =>
                        {
                            fieldExecutionResult = await GetFieldExecutionResultAsync(context, 0, token);

                            shouldRetry = Features.HasFlag(StrategyFeatures.ShouldRetry)
                                && await ShouldRetryAsync(context, fieldExecutionResult, token);

                            return !shouldRetry;
                        },
                        0,
                        ValidationRetryCount,
                        null,
                        false,
                        true
                    );

                if (!shouldRetry) break;

                // If the last execution failed, the popup wait is skipped and focus is cleared
                // directly. Otherwise focus is cleared only if a popup closed, and
                // WaitPopupDisappearAsync has then also cleared it.
                if (!executionResultCode.IsSuccesfull() || await WaitPopupDisappearAsync(context, token))
                {
                    await _executionActionService.TryClearFocusAsync(context, token);
                }

                // RetryCount is the 1-based loop counter, which subclasses use to scale their
                // delay. A failed retry ends the loop, and the state read before it is the one
                // validated.
                executionResultCode = await RetryAsync(context, new RetryContext { FieldState = fieldExecutionResult, RetryCount = retryCount }, token);
                if (!executionResultCode.IsSuccesfull())
                    break;
            }

            var validationResultCode = FieldValidationResultCode.Unvalidated;
            if (Features.HasFlag(StrategyFeatures.ShouldValidate))
            {
                // retryCount above MaxRetryCount means every pass retried, so the stored state
                // predates the last RetryAsync and is read again. Example: with the default of 5,
                // the loop exits at 6 and the field is reread.
                if (retryCount > MaxRetryCount)
                    fieldExecutionResult = await GetFieldExecutionResultAsync(context, 0, token);
                validationResultCode = ValidateField(context, fieldExecutionResult);
            }

            return StrategyExecutionResult.Executed(fieldExecutionResult, validationResultCode);
        }

        protected abstract Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token);

        /// <summary>
        /// Puts the source values, the target's value at matching time, the semantic value and the
        /// freshly extracted live value side by side. ValueState is set to Unknown here.
        /// </summary>
        protected virtual async Task<FieldExecutionResult> GetFieldExecutionResultAsync(IExecutionContext context, int retryCount, CancellationToken token)
        {
            var value = await _liveValueService.ExtractAsync(new DomExtractLiveValueRequest
            {
                BrowserType = context.BrowserType,
                Element = context.Matching.TargetElement,
                RecoveryCache = context.GetDetectionData<DOMDetectionData>()?.RecoveryCache,
                DebuggerScope = context.DebuggerScope,
                ExtractFieldState = true
            }, token);
            return new FieldExecutionResult
            {
                SourceRawValue = context.Matching.SourceElement.RawValue,
                SourceValue = context.Matching.SourceElement.Value,
                InitialTargetValue = context.Matching.TargetElement.Value,
                SemanticTargetValue = context.SemanticTargetValue,
                TargetValue = value,
                ValueState = ValueState.Unknown
            };
        }

        protected virtual FieldValidationResultCode ValidateField(IExecutionContext context, FieldExecutionResult result)
        {
            if (!result.TargetValue.IsValid)
                return FieldValidationResultCode.FailedToFindTarget;

            // The expected value is SemanticTargetValue when set, else the source value. It is
            // compared with the live value directly, with no parsing or normalization.
            if ((result.SemanticTargetValue ?? result.SourceValue) != result.TargetValue.Value)
                return FieldValidationResultCode.ValueMismatch;

            return FieldValidationResultCode.Valid;
        }

        /// <summary>
        /// The default never retries, so the loop does one read and exits.
        /// </summary>
        protected virtual Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult fieldExecutionResult, CancellationToken token)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The default retry reports Fail, which ends the loop if a subclass enables retry without
        /// overriding this.
        /// </summary>
        protected virtual Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
        {
            return Task.FromResult(SemanticResultCode.Fail);
        }

        private async Task<bool> WaitPopupDisappearAsync(IExecutionContext context, CancellationToken token)
        {
            var popupDisappeared = await _executionInteractionService.WaitPopupDisappearAsync(context, token);
            if (popupDisappeared)
            {
                // Cancellation is checked before focus is cleared. True is returned only when the
                // popup closed.
                token.ThrowIfCancellationRequested();
                await _executionActionService.TryClearFocusAsync(context, token);
                return true;
            }

            return false;
        }
    }
}
