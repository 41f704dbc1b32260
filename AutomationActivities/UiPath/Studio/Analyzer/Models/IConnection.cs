/*
 * A flow node connection with its key type, its key expression and its node.
 */
namespace UiPath.Studio.Analyzer.Models
{
    public interface IConnection
    {
        string KeyType { get; }
        string KeyExpression { get; }
        IFlowNodeModel Node { get; }
    }
}
