using UiPath.Shared.Recorder;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// A target or anchor as the recorder shows it: the target it describes, the node it was made from,
/// and what can be read from it.
/// </summary>
internal interface ITargetDescriptorElement : IDescriptorElement
{
    ITarget Element { get; }

    IUiNodeX NodeX { get; set; }

    string[] Items { get; set; }

    IGetTextResult[] TextOptions { get; set; }

    /// <summary>The search step that found the element; None for an element that no search found.</summary>
    UiPath.UIAutomationNext.Enums.TargetSearchSteps Step { get; }

    /// <summary>The cell of a SAP grid the element is, or null.</summary>
    ISAPCellProperties SAPCellProperties { get; }

    /// <summary>The node of a SAP report tree the element is, or null.</summary>
    ISAPALVTreeNodeInfo ALVTreeNodeInfo { get; }

    /// <summary>The node of a SAP hierarchical report grid the element is, or null.</summary>
    ISAPALVHierarchicalTableNodeInfo TableNodeInfo { get; }

    /// <summary>Whether an item of the element can be selected, as its select item info tells.</summary>
    bool IsSelectItemAvailable();
}
