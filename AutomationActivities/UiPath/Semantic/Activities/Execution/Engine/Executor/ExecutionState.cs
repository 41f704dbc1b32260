/*
 * Walks one state's strategies in order and, for each strategy, its transitions in order. A caller
 * advances with NextStrategy and then NextTransition, and reads the current item through
 * StrategyDefinition, TransitionDefinition or the Get methods. The two enumerators are the only
 * mutable state.
 */
using System.Linq;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Models;
using UiPath.UIAutomationNext.Contracts;
using System.Collections.Generic;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor;

internal class ExecutionState
{
    private IEnumerator<StrategyDefinition>? _strategyEnumerator;
    private IEnumerator<TransitionDefinition>? _transitionEnumerator;

    public ExecutionState(StateDefinition stateDefinition)
    {
        StateDefinition = stateDefinition;
        Initialize();
    }

    public StateDefinition StateDefinition { get; }

    public StrategyDefinition? StrategyDefinition => _strategyEnumerator?.Current;

    public TransitionDefinition? TransitionDefinition => _transitionEnumerator?.Current;

    public IStrategy? GetStrategy(IServiceResolver serviceResolver)
    {
        return StrategyDefinition?.GetStrategy(serviceResolver);
    }

    public ITransition? GetTransition(IServiceResolver serviceResolver)
    {
        return TransitionDefinition?.GetTransition(serviceResolver);
    }

    public bool NextStrategy()
    {
        // The transitions are reset before moving on. Once the strategies run out, NextTransition
        // keeps returning false rather than replaying the last strategy's transitions.
        _transitionEnumerator = Enumerable.Empty<TransitionDefinition>().GetEnumerator();
        // The null-forgiving operator is safe here because the constructor calls Initialize, which
        // always sets this enumerator.
        if (!_strategyEnumerator!.MoveNext())
            return false;

        // If the current strategy is null, the transition enumerator becomes null and
        // NextTransition then reports false.
        _transitionEnumerator = _strategyEnumerator.Current?.Transitions.GetEnumerator();
        return true;
    }

    public bool NextTransition()
    {
        return _transitionEnumerator?.MoveNext() ?? false;
    }

    private void Initialize()
    {
        _strategyEnumerator = StateDefinition.Strategies.GetEnumerator();
        // Starts empty, so NextTransition returns false until NextStrategy has succeeded at least
        // once.
        _transitionEnumerator = Enumerable.Empty<TransitionDefinition>().GetEnumerator();
    }
}
