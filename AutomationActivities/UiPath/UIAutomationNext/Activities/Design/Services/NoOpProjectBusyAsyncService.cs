/*
 * Implements the project busy service without tracking any busy state: BeginAsync hands back a
 * shared disposable, the other calls finish at once, and every argument is ignored.
 */
using System;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <inheritdoc />
    internal class NoOpProjectBusyAsyncService : IProjectBusyService
    {
        /// <inheritdoc />
        public ValueTask<IAsyncDisposable> BeginAsync(BusyScope scope, string message)
        {
            // The same shared instance is returned on every call, already completed, so callers
            // can still dispose it like a busy scope.
            return new ValueTask<IAsyncDisposable>(EmptyAsyncDisposable.Instance);
        }

        /// <inheritdoc />
        public ValueTask TryUpdateAsync(string message)
        {
            // A default ValueTask is already completed, so awaiting it returns at once.
            return default;
        }

        /// <inheritdoc />
        public ValueTask ForceEndAsync()
        {
            return default;
        }
    }
}
