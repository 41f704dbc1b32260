using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Keeps texts by key on this machine, between the runs of the robot and the design host.
    /// </summary>
    internal interface IPlatformPersistenceService
    {
        /// <summary>The text kept under the key, or null when there is none.</summary>
        Task<string> ReadAsync(string key, CancellationToken token);

        Task WriteAsync(string key, string content, CancellationToken token);
    }
}
