/*
 * A project busy state is begun per scope with a message and ended by disposing the returned
 * handle. Message updates and a forced end are also available.
 */
using UiPath.UIAutomationNext.Activities.Design.Enums;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IProjectBusyService
{
    ValueTask<IAsyncDisposable> BeginAsync(BusyScope scope, string message);
    ValueTask TryUpdateAsync(string message);
    ValueTask ForceEndAsync();
}
