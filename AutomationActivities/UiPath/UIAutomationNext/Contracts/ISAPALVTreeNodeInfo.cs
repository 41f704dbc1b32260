/*
 * Exposes the path string of a node in an SAP ALV tree.
 */
namespace UiPath.UIAutomationNext.Contracts
{
    internal interface ISAPALVTreeNodeInfo
    {
        string Path { get; }
    }
}
