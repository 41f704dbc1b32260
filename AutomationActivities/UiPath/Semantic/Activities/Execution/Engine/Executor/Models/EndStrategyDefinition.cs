/*
 * Defines the strategy that GoTo and Exit add to a state. Its strategy always reports Executed
 * with a default field result marked Unvalidated, and its single transition always returns true.
 * As a result, the state machine moves unconditionally to the given state.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal class EndStrategyDefinition : StrategyDefinition
{
    public EndStrategyDefinition(string toState)
    {
        Strategy = new InstanceWrapper<IStrategy>(EmptyStrategy.Instance);

        AddTransition(new TransitionInstanceDefinition(EmptyTransition.Instance)
        {
            DestinationState = toState
        });
    }

    private class EmptyTransition : ITransition
    {
        /// <summary>
        /// Each read of Instance builds a new object, unlike EmptyStrategy's shared static field.
        /// </summary>
        public static ITransition Instance => new EmptyTransition();

        public Task<bool> ExecuteAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.FromResult(true);
        }
    }

    public class EmptyStrategy : IStrategy
    {
        public static readonly IStrategy Instance = new EmptyStrategy();

        public Task<StrategyExecutionResult> ExecuteAsync(IExecutionContext context, CancellationToken token)
        {
            return Task.FromResult(StrategyExecutionResult.Executed(default(FieldExecutionResult), FieldValidationResultCode.Unvalidated));
        }
    }
}
