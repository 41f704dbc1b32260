/*
 * Per-field execution state plus a wrapper that creates a service lazily. ExecutionContext carries
 * the target node, matching data, input method and options that strategies read. Its TypedBag lets
 * strategies store values that later steps read back. InstanceWrapper holds either a ready
 * instance or just a type that the service resolver turns into an instance on first use.
 */
using System;
using System.Threading;
using UiPath.Semantic.Activities.Collection;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.Semantic.Activities.Execution.Engine;

internal class ExecutionContext : IExecutionContext
{
    /// <summary>
    /// Derived rather than stored, so it follows BrowserType: NBrowserType.None gives false and any
    /// other value gives true.
    /// </summary>
    public bool IsBrowser => BrowserType != NBrowserType.None;
    public NBrowserType BrowserType { get; set; }
    public IUiNodeX? TargetApp { get; set; }
    public IServiceResolver ServiceResolver { get; set; }
    public IUiNodeX TargetNode { get; set; }
    public IUiNodeX? LabelNode { get; set; }
    public InputMethod InputMethod { get; set; }
    public SchemaMatchingElement Matching { get; set; }
    public SetValueOptions Options { get; set; }
    public IExecutionCallback? Callback { get; set; }
    public SchemaMatching SchemaMatching { get; set; }
    public IBrowserDebuggerScope? DebuggerScope { get; set; }
    public string? SemanticTargetValue { get; set; }

    /// <summary>
    /// Returns null when SchemaMatching or its TargetSchema is null, or when the stored detection
    /// data is not a T.
    /// </summary>
    public T? GetDetectionData<T>()
        where T : class, IDetectionData
    {
        return SchemaMatching?.TargetSchema?.DetectionData as T;
    }

    /// <summary>
    /// Each context starts with its own empty bag, so values stored during one execution do not
    /// appear in another context.
    /// </summary>
    public ITypedBagContainer TypedBag { get; set; } = new TypedBagContainer();
}

internal class InstanceWrapper<T>
    where T : class
{
    /// <summary>
    /// Only the type is stored here, and the instance is created later by GetValue.
    /// </summary>
    public InstanceWrapper(Type valueType)
    {
        ValueType = valueType;
    }

    public InstanceWrapper(T value)
    {
        if (value is null)
        {
            throw new ArgumentNullException(nameof(value));
        }

        RawValue = value;
        // Uses the runtime type of the instance, which can be more specific than T.
        ValueType = value.GetType();
    }

    public T? RawValue { get; private set; }

    public Type ValueType { get; }

    public T? GetValue(IServiceResolver resolver)
    {
        // Resolves once and caches the result in RawValue. If the resolver returns null or an
        // object that is not a T, nothing is cached and the next call asks the resolver again.
        return RawValue ??= resolver.Get(ValueType) as T;
    }
}
