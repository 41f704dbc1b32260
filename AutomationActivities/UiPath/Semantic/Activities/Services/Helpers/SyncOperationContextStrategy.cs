/*
 * Keeps a single copy of the default context for all callers, so GetCurrentContext never returns
 * null. Every scope wraps that same instance rather than a copy.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services.Helpers;

internal class SyncOperationContextStrategy : IOperationContextStrategy
{
    private readonly OperationContext _context;

    public SyncOperationContextStrategy(OperationContext defaultContext)
    {
        _context = defaultContext with {};
    }

    public OperationContext? GetCurrentContext()
    {
        return _context;
    }

    public IOperationScope? CreateScope()
    {
        return new OperationScope(_context);
    }
}
