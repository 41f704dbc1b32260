/*
 * Base for element trigger args: the node, serialized node data and target element are each
 * resolved lazily from the others and then cached.
 */
using Newtonsoft.Json;
using UiPath.Core;
using UiPath.Platform.Triggers;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Triggers;

public class UiElementTriggerArgs : TriggerArgs
{
    private UiElement _element;
    private IUiNodeX _node;
    internal IUiNodeX Node
    {
        get => _node ??= TargetElement?.GetNodeX();
        set => _node = value;
    }

    internal string NodeData { get; set; }
    public string Selector { get; internal set; }

    /// <summary>
    /// Reads the node field rather than the Node getter, so Node and TargetElement never call each
    /// other in a loop.
    /// </summary>
    public virtual UiElement TargetElement => (_element ??= UiElement.FromStringOrNode(NodeData, _node));
}
