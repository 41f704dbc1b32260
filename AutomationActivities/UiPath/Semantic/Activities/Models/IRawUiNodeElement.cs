using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal interface IRawUiNodeElement : IRawElementWithAnchor
{
    /// <summary>
    /// Form Root node is the direct child of document, in Document => [Node] => [Node] ==> This node
    /// It is necessary to carry this out because decisions in detection are based on whether elements are on the same form or not.
    /// </summary>
    IUiNodeX FormRootNode { get; }

    /// <summary>
    /// Each element is tied to its own UI node; ContextNode replaces it when the node has no
    /// rectangle.
    /// </summary>
    IUiNodeX Node { get; }
    // Node or a parent if no rectangle
    IUiNodeX ContextNode { get; }

    string Value { get; }

    // closest anchor
    AutoAnchorDescriptor Anchor { get; }

    IGroupInfo GroupInfo { get; }
    bool IsGroupRefElement { get; }

    ClickPointInfo ClickPointInfo { get; }

    IDateTimeInfo DateTimeInfo { get; }

    DOMFrameworkType FrameworkType { get; }
    /// <summary>
    /// Stored as uint, so its meaning depends on FrameworkType.
    /// </summary>
    uint FrameworkVariant { get; }
    IDOMFrameworkInfo FrameworkInfo { get; }

    /// <summary>
    /// All anchors, while Anchor gives the closest one.
    /// </summary>
    IReadOnlyCollection<AutoAnchorDescriptor> Anchors { get; }
    /// <summary>
    /// Position of the element in reading order.
    /// </summary>
    int ReadingOrder { get; }
    IButtonInfo ButtonInfo { get; }

    FieldState FieldState { get; }
}
