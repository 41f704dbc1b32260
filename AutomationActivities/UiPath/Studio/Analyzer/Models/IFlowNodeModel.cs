/*
 * A flowchart node with its child activity, its incoming and outgoing connections, an expression
 * and the flowchart that owns it.
 */
using System.Collections.Generic;

namespace UiPath.Studio.Analyzer.Models
{
    public interface IFlowNodeModel : IWorkflowElement, IExpressionContainer
    {
        IActivityModel ChildActivity { get; }
        IReadOnlyCollection<IConnection> OutConnections { get; }
        IReadOnlyCollection<IConnection> InConnections { get; }
        IMemberModel Expression { get; }
        IFlowchartModel Owner { get; }
    }
}
