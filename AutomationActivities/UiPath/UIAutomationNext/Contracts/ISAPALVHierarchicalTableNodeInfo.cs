/*
 * Describes an SAP ALV hierarchical table node: the focused column, the Columns0 and Columns1 name
 * arrays, and the hint columns and values.
 */
namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISAPALVHierarchicalTableNodeInfo
    {
        string FocusedColumn { get; }
        string[] Columns0 { get; }
        string[] Columns1 { get; }
        string[] HintColumns { get; }
        string[] HintValues { get; }
    }
}
