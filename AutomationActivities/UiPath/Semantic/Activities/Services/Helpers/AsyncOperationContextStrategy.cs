/*
 * Keeps one operation context per async flow through AsyncLocal. Each flow that asks with no value
 * set first gets its own copy of the default context. CreateScope then swaps in a fresh copy and
 * wraps it in an OperationScope.
 */
using System.Threading;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.Helpers;

internal class AsyncOperationContextStrategy : IOperationContextStrategy
{
    private readonly AsyncLocal<OperationContext?> _context = new();
    private readonly OperationContext _defaultContext;
    private readonly ITaggedLogger _logger;
    
    public AsyncOperationContextStrategy(OperationContext defaultContext, ITaggedLoggerFactory loggerFactory)
    {
        // The default is copied once here, and every lazy default below is copied from this
        // instance.
        _defaultContext = defaultContext with {};
        _logger = loggerFactory.Create<AsyncOperationContextStrategy>();
    }
    
    public OperationContext? GetCurrentContext()
    {
        if (_context.Value == null)
        {
            _logger.Debug?.Write("No context was set. Assigning default context.");
            // Each flow gets its own copy rather than the shared default instance.
            _context.Value = _defaultContext with {};
        }
        
        return _context.Value;
    }

    public IOperationScope? CreateScope()
    {
        // Going through GetCurrentContext sets a default first if needed. The new copy replaces
        // the value for this flow and any flows it starts afterwards.
        _context.Value = GetCurrentContext() with {};
        return new OperationScope(_context.Value);
    }
}
