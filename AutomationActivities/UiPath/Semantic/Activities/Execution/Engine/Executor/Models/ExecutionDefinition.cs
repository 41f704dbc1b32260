/*
 * Holds every state of one executor, starting with the built-in success and failed states, and
 * finds states by case-insensitive name. The first match wins, so a duplicate name added later is
 * never returned.
 */
namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal class ExecutionDefinition
{
    private readonly List<StateDefinition> _states = new();

    public ExecutionDefinition()
    {
        AddState(new SuccessStateDefinition());
        AddState(new FailedStateDefinition());
    }

    public void AddState(StateDefinition stateDefinition)
    {
        _states.Add(stateDefinition);
    }

    public StateDefinition GetState(string state) => _states.FirstOrDefault(sd =>
        string.Equals(sd.State, state, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Moves traced strategies to the front of each state's list, in place.
    /// </summary>
    public void OrderFromTrace(IReadOnlyList<string> contextOptimizedTrace)
    {
        if (contextOptimizedTrace == null)
            return;

        _states.ForEach(state => state.OrderStrategiesFromTrace(contextOptimizedTrace));
    }

}
