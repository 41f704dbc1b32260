/*
 * Validate turns an execution result into an exception, depending on how strict the options are.
 * None skips every check. Any other option throws when the execution failed, using the code of the
 * highest-priority failed strategy that is not a generic fail. If there is no such strategy, it
 * uses FieldDisabled or Fail. Strict also throws on a successful execution when any strategy
 * reported an invalid validation code.
 */
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.Shared.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class ExecutionValidationService : IExecutionValidationService
{
    public void Validate(ExecutionResult result, ExecutionValidationOptions validationOptions)
    {
        if (validationOptions == ExecutionValidationOptions.None)
        {
            return;
        }

        // A failed execution always throws here, so the Strict branch below only ever sees
        // successful results.
        if (!result.IsSuccessful)
        {
            var mostRelevantFailedStrategyResult = GetMostRelevantFailedStrategyResult(result);
            // The fallback applies only when no strategy produced a non-generic fail code,
            // including when there are no strategy results at all.
            var resultCode = mostRelevantFailedStrategyResult?.ResultCode
                ?? (result.IsFieldDisabled() ? SemanticResultCode.FieldDisabled : SemanticResultCode.Fail);

            throw new ExecutionValidationException(result.TargetIdentifier, resultCode);
        }

        if (validationOptions == ExecutionValidationOptions.Strict
            && result.StrategyExecutionResults.Any())
        {
            // If several strategies report invalid codes, the last one in the list wins. With none
            // invalid, Valid is used and nothing is thrown.
            var finalValidationResult = result.StrategyExecutionResults
                .LastOrDefault(r => r.ValidationResultCode.IsInvalid())
                ?.ValidationResultCode
                ?? FieldValidationResultCode.Valid;

            if (finalValidationResult.IsInvalid())
            {
                throw new ExecutionValidationException(result.TargetIdentifier, finalValidationResult);
            }
        }
    }

    /// <summary>
    /// Returns the <see cref="StrategyExecutionResult"/> with the given <paramref name="result"/> that has the highest <see cref="PriorityAttribute"/>.
    /// </summary>
    private StrategyExecutionResult? GetMostRelevantFailedStrategyResult(ExecutionResult result)
    {
        // Aggregate is seeded with null, so an empty list or one with no non-generic fail codes
        // returns null. Example: A (priority 2), B (no priority), C (priority 5) gives A, then A
        // is kept over B, then C replaces A because 5 > 2.
        return result.StrategyExecutionResults
            .Aggregate((StrategyExecutionResult?)null, (aggregate, execution) =>
            {
                if (!execution.ResultCode.IsNonGenericFailResult())
                {
                    return aggregate;
                }

                // A holder without a priority is always replaced by the next candidate, even if
                // that candidate has no priority either.
                if (aggregate == null
                    || !aggregate.ResultCode.TryGetAttribute<PriorityAttribute>(out var aggregatePriority))
                {
                    return execution;
                }

                if (!execution.ResultCode.TryGetAttribute<PriorityAttribute>(out var executionPriority))
                {
                    return aggregate;
                }

                // On equal priorities the earlier result is kept.
                return executionPriority.Priority > aggregatePriority.Priority ? execution : aggregate;
            });
    }
}
