using System.Threading;
using System.Threading.Tasks;

namespace UiPath.UIAutomationNext.Contracts
{
    /// <summary>
    /// Finds the element of a target at runtime, with its anchors, within the request's time.
    /// </summary>
    internal interface ITargetFindService
    {
        Task<ISearchResult> FindAsync(ITargetFindRequest request, CancellationToken token);
    }
}
