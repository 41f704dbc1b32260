using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary.Services
{
    // IDesignLibraryService and ILibrarySearchService are declared in their own files beside
    // DesignLibraryService; this file keeps the search criteria they share.
    /// <summary>
    /// Async filter deciding whether a candidate reference with the given content name matches the
    /// current selector.
    /// </summary>
    internal delegate Task<bool> SearchCandidateCriteria(DesignRepository repo, string candidateReference, string contentName, string currentSelector, CancellationToken ct);
}
