/*
 * Routes each stage of table execution to a table strategy chosen from the UI framework of the
 * matched element. Every public method repeats the lookup for its own call rather than caching a
 * strategy. Each one either forwards to the strategy or returns a fixed fallback. The lookup
 * supports SAP, NetSuite, Dynamics Finance and Coupa; any other framework, or an element without a
 * raw UI node, gets the fallback. Callers can therefore invoke the Begin, Row, Cell and End
 * methods unconditionally, whatever the framework.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Services.Contracts;
using UiPath.Semantic.Activities.Execution.Strategies.Table;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Frameworks.SAP.Execution;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services;

[SuppressMessage("ReSharper", "NullableWarningSuppressionIsUsed")]
internal class TableExecutor : ITableExecutor
{
    private readonly IServiceResolver _serviceResolver;

    public TableExecutor(IServiceResolver serviceResolver)
    {
        _serviceResolver = serviceResolver;
    }

    public Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        // The null-forgiving operator is sound because TryGetTableStrategy returns true only when
        // the strategy is non-null.
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.BeginTableExecutionAsync(context, token)
            : Task.CompletedTask;
    }

    public Task<SchemaMatchingElement> GetTableCellElementAsync(IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token)
    {
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.GetTableCellElementAsync(context, tableRowContext, rowNumber, token)
            : Task.FromResult(context.Matching);
    }

    public Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.EndRowExecutionAsync(context, token)
            : Task.FromResult(false);
    }

    public Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.BeginRowExecutionAsync(context, token)
            : Task.FromResult(false);
    }

    public Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token)
    {
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.EndTableExecutionAsync(context, token)
            : Task.CompletedTask;
    }

    public Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token)
    {
        return TryGetTableStrategy(context.Matching, out var strategy)
            ? strategy!.UpdateTableCellElementIfNeededAsync(context, token)
            : Task.CompletedTask;
    }

    private bool TryGetTableStrategy(SchemaMatchingElement element, out ITableStrategy? strategy)
    {
        strategy = null;

        // Elements that expose no raw UI node never get a table strategy.
        if (!element.TargetElement.TryGetRawUiNodeElement(out var node))
        {
            return false;
        }

        switch (node.FrameworkType)
        {
            case DOMFrameworkType.SAP:
                // SAP picks its strategy per element through a factory. If the factory returns
                // null, the final check makes the method return false.
                var factory = _serviceResolver.Get<SAPTableExecutionStrategyFactory>();
                strategy = factory.GetStrategy(element);
                break;
            case DOMFrameworkType.NetSuite:
                // The other supported frameworks each map to one strategy resolved from the
                // service resolver. For example, a NetSuite node gets NetSuiteTableStrategy.
                strategy = _serviceResolver.Get<NetSuiteTableStrategy>();
                break;
            case DOMFrameworkType.DynamicsFinance:
                strategy = _serviceResolver.Get<DynamicsFinanceTableStrategy>();
                break;
            case DOMFrameworkType.Coupa:
                strategy = _serviceResolver.Get<CoupaTableStrategy>();
                break;
            default:
                return false;
        }

        // Also covers a resolver that returns null, so a true result always comes with a usable
        // strategy.
        return strategy is not null;
    }
}
