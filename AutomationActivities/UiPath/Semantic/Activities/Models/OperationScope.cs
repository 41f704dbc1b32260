/*
 * Saves a copy of a shared OperationContext when created and writes it back on Dispose, undoing
 * changes made within a using block.
 */
using System;

namespace UiPath.Semantic.Activities.Models;

internal sealed class OperationScope : IOperationScope, IDisposable
{
    private readonly OperationContext _prevContext;

    public OperationScope(OperationContext context)
    {
        _prevContext = context with { }; // clone the original object

        Context = context;
    }

    public OperationContext Context { get; }

    public void Dispose()
    {
        Context.CopyFrom(_prevContext);
    }
}
