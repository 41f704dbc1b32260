using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

/// <summary>
/// Removes one of each input element pair where an input is nested inside another input.
/// </summary>
internal static class DOMTreeExtensions
{
    /// <summary>
    /// Search and remove input elements that are duplicates 
    /// Duplicate detection is done checking, for any input element, if any of its children is also an input element
    /// If a match is found, the leaf input element is removed from the tree
    /// Leaf elements are enriched with data from their corresponding container element, like: value and anchors
    /// </summary>
    public static int RemoveDuplicateInputElements(this DOMTree tree)
    {
        // Start by deciding which input elements are duplicates and can be removed
        var toDelete = new HashSet<DOMTreeNode>();
        tree
            .GetNodes()
            .Where(e => e.Element.IsInput())
            .ForEach(node =>
            {
                // A node already scheduled for removal is not also treated as a container.
                if (toDelete.Contains(node)) 
                    return;

                // Find non-text input descendants
                var inputChild = node
                    .GetFlatNonContainerChildren()
                    .Where(e=>e.Element.IsInput())
                    .SingleOrDefaultSafe();
                // When no input descendant is returned, the node has no duplicate and stays as it
                // is.
                if (inputChild is null)
                    return;

                // We found a duplicate, decide which element is preferred and enrich it with data from the other
                if (node.Element.ElementTypeSource.IsCvOrElementDefinitionBased() && inputChild.Element.ElementTypeSource.IsDOMOrFrameworkOrPatternBased())
                {
                    // Prefer leaf nodes because they are more accurate,
                    // but only if it has structured data, e.g. like UIA nodes (not spatial CV which has only location info)
                    toDelete.Add(node);
                    // Here the container is removed and the leaf is kept.
                    EnrichTreeNode(sourceNode: node, targetNode: inputChild);
                }
                else
                {
                    // Otherwise the leaf is removed and the container keeps the leaf's anchors and
                    // value where it had none.
                    toDelete.Add(inputChild);
                    EnrichTreeNode(sourceNode: inputChild, targetNode: node);
                }
            });
        
        // Delete the decided elements
        toDelete.ForEach(tree.Remove);
        return toDelete.Count;
    }

    private static void EnrichTreeNode(DOMTreeNode sourceNode, DOMTreeNode targetNode)
    {
        // Only missing values are filled, so the kept node's own data is never overwritten.
        targetNode.Element.Anchors ??= sourceNode.Element.Anchors;
        targetNode.Element.Value ??= sourceNode.Element.Value;
    }
}
