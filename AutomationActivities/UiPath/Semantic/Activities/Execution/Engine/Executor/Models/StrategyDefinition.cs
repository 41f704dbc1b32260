/*
 * Base class for a strategy entry in a state. It wraps the strategy as either a type or an
 * instance, keeps its transitions in the order they are tried, and reads its id from
 * ExecutionStrategyAttribute.
 */
using System.ComponentModel;
using System.Reflection;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Engine.Executor.Models;

internal abstract class StrategyDefinition
{
    private readonly Lazy<ExecutionStrategyAttribute> _stepAttribute;

    public List<TransitionDefinition> Transitions { get; } = new();

    protected StrategyDefinition()
    {
        // The lookup is deferred because subclasses set Strategy in their own constructors, which
        // run after this base constructor.
        _stepAttribute = new Lazy<ExecutionStrategyAttribute>(GetExecutionAttribute);
    }

    public InstanceWrapper<IStrategy> Strategy { get; protected set; }

    public IStrategy GetStrategy(IServiceResolver serviceResolver) => Strategy.GetValue(serviceResolver);

    public void AddTransition(TransitionDefinition transition)
    {
        // A null transition is ignored rather than added.
        if (transition == null)
            return;

        Transitions.Add(transition);
    }

    /// <summary>
    /// Null when the strategy carries no attribute; such steps are dropped from the execution path.
    /// </summary>
    public string GetId() => _stepAttribute.Value?.Id;

    private ExecutionStrategyAttribute GetExecutionAttribute()
    {
        // An instance is inspected through TypeDescriptor, which also sees attributes added at run
        // time; a type-only strategy is read by reflection, ignoring inherited attributes.
        if (Strategy.RawValue != null)
        {
            return TypeDescriptor.GetAttributes(Strategy.RawValue).OfType<ExecutionStrategyAttribute>().FirstOrDefault();
        }

        return Strategy.ValueType.GetCustomAttribute<ExecutionStrategyAttribute>(false);
    }

    public bool HasId(string strategyId) => string.Equals(GetId(), strategyId, StringComparison.OrdinalIgnoreCase);
}
