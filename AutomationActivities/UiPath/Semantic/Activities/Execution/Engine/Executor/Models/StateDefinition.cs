/*
 * A named state holding its strategies in the order they are tried; state names compare
 * case-insensitively.
 */
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal class StateDefinition
{
    public List<StrategyDefinition> Strategies { get; } = new();

    public StateDefinition(string state)
    {
        State = state;
    }

    public string State { get; }

    public void AddStrategy(StrategyDefinition strategyDefinition)
    {
        Strategies.Add(strategyDefinition);
    }

    public bool IsSameStateName(StateDefinition stateDefinition) => string.Equals(State, stateDefinition.State, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Strategies whose ids appear in the trace move to the front in their existing relative order,
    /// because Intersect follows the first sequence and the reversed list is inserted at index 0.
    /// Example: a,b,c,d with trace d,b gives b,d,a,c.
    /// </summary>
    public void OrderStrategiesFromTrace(IReadOnlyList<string> contextOptimizedTrace)
    {
        Strategies.Select(strategy => strategy.GetId())
            .Intersect(contextOptimizedTrace)
            .Select(strategyId => Strategies.FirstOrDefault(s => s.HasId(strategyId)))
            .Reverse()
            .ForEach(strategy =>
            {
                // move to top
                Strategies.Remove(strategy);
                Strategies.Insert(0, strategy);
            });
    }
}
