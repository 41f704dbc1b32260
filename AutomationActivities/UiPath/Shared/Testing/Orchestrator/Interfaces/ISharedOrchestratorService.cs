/*
 * Contract for attaching tagged files, with a required token here, and for initializing
 * asynchronously, optionally exiting when not connected.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Testing.Orchestrator.Interfaces
{
    public interface ISharedOrchestratorService
    {
        Task AttachDocument(string filePath, IEnumerable<string> tags, CancellationToken cancellationToken);

        Task InitializeAsync(bool shouldExitIfNotConnected = false);
    }
}
