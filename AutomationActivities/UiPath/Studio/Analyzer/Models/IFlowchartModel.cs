/*
 * Flowchart activity exposing all of its nodes and the node where the flow starts.
 */
using System.Collections.Generic;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IFlowchartModel : IActivityModel
    {
        IReadOnlyCollection<IFlowNodeModel> Nodes { get; }
        IFlowNodeModel StartNode { get; }
    }
}
