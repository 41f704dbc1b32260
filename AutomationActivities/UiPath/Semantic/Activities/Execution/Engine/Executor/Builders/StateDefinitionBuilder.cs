/*
 * Appends strategies to a single state in the order they are declared, then hands control to a
 * strategy builder or back to the parent executor builder. GoTo and Exit add an end strategy whose
 * only transition always succeeds, so the state unconditionally moves to the named state. That
 * call returns the executor builder, which closes the chain for this state so the next state can
 * be declared.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;

internal class StateDefinitionBuilder : IStateDefinitionBuilder
{
    private readonly ExecutorDefinitionBuilder _executorDefinitionBuilder;

    public StateDefinitionBuilder(ExecutorDefinitionBuilder executorDefinitionBuilder, StateDefinition stateDefinition)
    {
        _executorDefinitionBuilder = executorDefinitionBuilder;

        StateDefinition = stateDefinition;
    }

    public StateDefinition StateDefinition { get; set; }

    public IExecutorDefinitionBuilder GoTo(string state)
    {
        StateDefinition.AddStrategy(new EndStrategyDefinition(state));

        return _executorDefinitionBuilder;
    }

    /// <summary>
    /// Success maps to the built-in success state and every other result maps to the failed state;
    /// ExecutionDefinition's constructor registers both states.
    /// </summary>
    public IExecutorDefinitionBuilder Exit(ExitExecutionResult result)
    {
        return GoTo(result == ExitExecutionResult.Success
            ? SuccessStateDefinition.StateName
            : FailedStateDefinition.StateName);
    }

    /// <summary>
    /// Only the type T is stored here; the strategy object is obtained at run time through the
    /// context's service resolver.
    /// </summary>
    public IStrategyDefinitionBuilder Execute<T>() where T : IStrategy
    {
        var strategyDefinition = new TypedStrategyDefinition<T>();

        StateDefinition.AddStrategy(strategyDefinition);

        return new StrategyDefinitionBuilder(this, strategyDefinition);
    }

    public IStrategyDefinitionBuilder Execute(IStrategy strategy)
    {
        var strategyDefinition = new InstanceStrategyDefinition(strategy);

        StateDefinition.AddStrategy(strategyDefinition);

        return new StrategyDefinitionBuilder(this, strategyDefinition);
    }
}
