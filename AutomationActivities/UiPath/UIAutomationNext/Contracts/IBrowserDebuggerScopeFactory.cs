using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface IBrowserDebuggerScopeFactory
    {
        /// <summary>
        /// A new scope, that its user disposes.
        /// </summary>
        IBrowserDebuggerScope CreateScope();

        /// <summary>
        /// The scope kept for a browser process, made on first use.
        /// </summary>
        IBrowserDebuggerScope Get(int processId);

        /// <summary>
        /// Forgets a kept scope and disposes it.
        /// </summary>
        Task RemoveAsync(IBrowserDebuggerScope scope);
    }
}
