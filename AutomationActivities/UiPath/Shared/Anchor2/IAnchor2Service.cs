using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// Finds where a target stands now by the relations to its anchors that were recorded.
    /// </summary>
    public interface IAnchor2Service
    {
        IEnumerable<Anchor2Match> GetMatches(Anchor2Container container);

        Task<IEnumerable<Anchor2Match>> GetMatchesAsync(Anchor2Container container, CancellationToken token);
    }
}
