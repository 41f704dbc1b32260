/*
 * Contract that sets a datepicker to a nullable date within an execution context and reports
 * success as a bool.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;

namespace UiPath.Semantic.Activities.Execution.Services.Contracts;
internal interface IExecutionDatepickerService
{
    Task<bool> TryExecuteAsync(IExecutionContext context, DateTime? dateTime, CancellationToken token);
}
