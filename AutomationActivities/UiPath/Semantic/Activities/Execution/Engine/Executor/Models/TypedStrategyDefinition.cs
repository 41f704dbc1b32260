/*
 * Stores only the strategy type T; the object is obtained through the context's service resolver,
 * and the id is read from T's attribute.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal class TypedStrategyDefinition<T> : StrategyDefinition where T : IStrategy
{
    public TypedStrategyDefinition()
    {
        Strategy = new InstanceWrapper<IStrategy>(typeof(T));
    }
}
