/*
 * Wraps an existing strategy object, so its id can come from TypeDescriptor attributes on that
 * instance.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal class InstanceStrategyDefinition : StrategyDefinition
{
    public InstanceStrategyDefinition(IStrategy strategy)
    {
        Strategy = new InstanceWrapper<IStrategy>(strategy);
    }
}
