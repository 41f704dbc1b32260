/*
 * Hooks a strategy supplies to run a table. The method names pair up as begin and end for the
 * whole table and for each row, with the cell element fetched between them. The interface itself
 * enforces no call order. Two row methods and no others return bool.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Execution.Engine.Contracts;

internal interface ITableStrategy
{
    Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token);
    Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token);

    /// <summary>
    /// Takes both the table-level context and a per-row context, plus the row number, and yields
    /// the schema matching element for that cell.
    /// </summary>
    Task<SchemaMatchingElement> GetTableCellElementAsync(
        IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token);

    Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token);
    Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token);
    Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token);
}
