/*
 * Holds one operation-context strategy, set once, and forwards context lookups and scope creation
 * to it. Initialize must run exactly once before any other member is used; calling it a second
 * time, or calling another member before it, throws InvalidOperationException.
 */
using System;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class OperationContextService : IOperationContextService
{
    private readonly ITaggedLogger _logger;
    private IOperationContextStrategy? _strategy;

    public OperationContextService(ITaggedLoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create<OperationContextService>();
    }

    public void Initialize(IOperationContextStrategy strategy)
    {
        // This check runs before the null check, so a second call with null reports "already
        // initialized" rather than a null argument.
        if (_strategy != null)
        {
            throw new InvalidOperationException("OperationContextService has already been initialized.");
        }
        
        if (strategy == null)
        {
            throw new ArgumentNullException(nameof(strategy));
        }
        
        _logger.Debug?.Write($"Initializing with {strategy.GetType().FullName}");
        
        _strategy = strategy;
    }

    public OperationContext GetCurrentContext()
    {
        EnsureInitialized();
        // The null-forgiving operator is backed by the EnsureInitialized call just above.
        return _strategy!.GetCurrentContext();
    }

    public IOperationScope CreateScope()
    {
        EnsureInitialized();
        return _strategy!.CreateScope();
    }

    private void EnsureInitialized()
    {
        if (_strategy == null)
        {
            throw new InvalidOperationException("OperationContextService has not been initialized.");
        }
    }
}
