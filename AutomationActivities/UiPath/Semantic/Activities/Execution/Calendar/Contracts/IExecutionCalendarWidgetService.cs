/*
 * Contract for running a calendar widget operation on a context, returning a bool result
 * asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Calendar.Models;

namespace UiPath.Semantic.Activities.Execution.Calendar.Contracts;

internal interface IExecutionCalendarWidgetService
{
    Task<bool> ExecuteAsync(CWExecutionContext context, CancellationToken token);
}
