/*
 * Contract for table execution. It has begin and end calls around the whole table and around each
 * row, a cell lookup by row number that uses both a table context and a row context, and
 * UpdateTableCellElementIfNeededAsync. Only the row-level begin and end calls return a bool.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;

internal interface ITableExecutor
{
    Task BeginTableExecutionAsync(IExecutionContext context, CancellationToken token);
    Task<SchemaMatchingElement> GetTableCellElementAsync(IExecutionContext context, IExecutionContext tableRowContext, int rowNumber, CancellationToken token);
    Task<bool> EndRowExecutionAsync(IExecutionContext context, CancellationToken token);
    Task<bool> BeginRowExecutionAsync(IExecutionContext context, CancellationToken token);
    Task EndTableExecutionAsync(IExecutionContext context, CancellationToken token);
    Task UpdateTableCellElementIfNeededAsync(IExecutionContext context, CancellationToken token);
}
