/*
 * Gives an SAP tree node's own path along with all available paths.
 */
using System.Collections.Generic;

namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISAPTreeNodeInfo
    {
        IEnumerable<string> AllPaths { get; }
        string Path { get; }
    }
}
