/*
 * Brings a checkable field to the state inferred from the source. ExecuteAsyncInternal compares
 * the inferred source and target states and calls CheckAsync only when they differ. Validation
 * rereads the live state, and on a mismatch the strategy retries up to twice, re-running the same
 * action with a growing delay.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Execution.Strategies
{
    [ExecutionStrategy("CheckStrategy.V1")]
    internal class CheckStrategy : BaseStrategy
    {
        /// <summary>
        /// Its own copy of the action service, because the base class field is private.
        /// </summary>
        private readonly IExecutionActionService _executionActionService;

        public CheckStrategy(
            IExecutionActionService executionActionService,
            IExecutionInteractionService executionInteractionService,
            IDOMExtractLiveValueService liveValueService)
            : base(executionActionService, executionInteractionService, liveValueService)
        {
            _executionActionService = executionActionService;
        }
        
        protected override int MaxRetryCount => 2;

        protected override async Task<SemanticResultCode> ExecuteAsyncInternal(IExecutionContext context, CancellationToken token)
        {
            if (!ExecutionHelper.TryInferCheckableSourceValue(context.Matching, out var sourceInferredValue))
                return SemanticResultCode.Fail;

            if (!ExecutionHelper.TryInferCheckableDestinationValue(context.Matching, out var targetInferredValue))
                return SemanticResultCode.Fail;

            // The field is already in the wanted state, so no action is taken and success is
            // reported.
            if (targetInferredValue == sourceInferredValue)
                return SemanticResultCode.Success;
            
            // CheckAsync is called the same way whichever state is wanted. Its boolean result maps
            // to Success or Fail.
            return await _executionActionService.CheckAsync(context, token) 
                ? SemanticResultCode.Success 
                : SemanticResultCode.Fail;
        }

        /// <summary>
        /// Only a mismatch triggers a retry. A missing target or a state that cannot be inferred
        /// goes straight to final validation.
        /// </summary>
        protected override Task<bool> ShouldRetryAsync(IExecutionContext context, FieldExecutionResult result, CancellationToken token)
        {
            return Task.FromResult(ValidateField(context, result) == FieldValidationResultCode.ValueMismatch);
        }
        
        protected override FieldValidationResultCode ValidateField(IExecutionContext context, FieldExecutionResult result)
        {
            if (!result.TargetValue.IsValid)
                return FieldValidationResultCode.FailedToFindTarget;

            if (!ExecutionHelper.TryInferCheckableSourceValue(context.Matching, out var sourceCheckableValue))
                return FieldValidationResultCode.FailedToInferCheckState;

            // Unlike ExecuteAsyncInternal, this reads the target state from the freshly extracted
            // live value rather than from the matching data.
            if (!ExecutionHelper.TryInferCheckableDestinationLiveValue(context, result, out var targetCheckableValue))
                return FieldValidationResultCode.FailedToInferCheckState;

            return targetCheckableValue != sourceCheckableValue
                ? FieldValidationResultCode.ValueMismatch
                : FieldValidationResultCode.Valid;
        }
        
        /// <summary>
        /// A retry re-runs the whole action, so a field that now matches returns Success without a
        /// click. The delay is 50 ms times the 1-based retry count, for example 100 ms on retry 2.
        /// </summary>
        protected override async Task<SemanticResultCode> RetryAsync(IExecutionContext context, IRetryContext retryContext, CancellationToken token)
        {
            var result = await ExecuteAsyncInternal(context, token);
            if (result.IsSuccesfull())
                await Task.Delay(retryContext.RetryCount * 50, token);
            return result;
        }
    }
}
