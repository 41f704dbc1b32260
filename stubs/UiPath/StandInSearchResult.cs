// Stand-in for the native automation driver's search result (the driver's COM server is not here):
// the nodes that a selector found.
using System.Collections.Generic;
using System.Linq;

namespace UiPath
{
    public class StandInSearchResult : UiSearchResult
    {
        public StandInSearchResult(IEnumerable<StandInUiNode> nodes)
        {
            Nodes = nodes.ToArray<UiNode>();
        }

        public UiNode[] Nodes { get; }
    }
}
