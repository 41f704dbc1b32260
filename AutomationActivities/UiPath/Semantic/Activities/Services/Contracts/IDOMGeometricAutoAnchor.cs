/*
 * Declares setting auto anchors over a DOMTree and getting one for a node.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMGeometricAutoAnchor
{
    void SetAutoAnchors(DOMTree tree);
    DOMTreeNode GetAutoAnchor(DOMTreeNode node);
}
