/*
 * Contract for reading a CalendarWidget from a CWExecutionContext asynchronously, with
 * cancellation through the token.
 */
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Calendar.Models;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Execution.Calendar.Contracts;

internal interface ICalendarWidgetExtractor
{
    Task<CalendarWidget> ExtractAsync(CWExecutionContext context, CancellationToken token);
}
