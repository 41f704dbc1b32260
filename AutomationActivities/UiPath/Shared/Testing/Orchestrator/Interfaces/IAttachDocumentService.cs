/*
 * Contract for asynchronously attaching the file at a path with a set of tags; the token is
 * optional.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Testing.Orchestrator.Interfaces
{
    public interface IAttachDocumentService
    {
        Task AttachDocument(string filePath, IEnumerable<string> tags, CancellationToken cancellationToken = default);
    }
}
