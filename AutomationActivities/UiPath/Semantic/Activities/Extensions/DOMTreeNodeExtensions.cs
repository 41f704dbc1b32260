/*
 * Climbs the DOMTreeNode hierarchy through GetParent to pick an ancestor. One method finds the
 * nearest ancestor whose flattened descendants include every given node. The other finds the
 * highest ancestor that still holds no input elements beyond the starting node's own. Both climbs
 * end at the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Contracts.Models;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DOMTreeNodeExtensions
    {
        /// <summary>
        /// The flag is true only when no node is a container. In that case ancestors are compared
        /// through GetFlatNonContainerChildren, and otherwise through GetFlatChildren. An empty
        /// array returns false. If no ancestor below the root contains all the nodes, the root
        /// itself is returned and the result is true.
        /// </summary>
        public static bool TryFindCommonParent(this DOMTreeNode[] nodes, out DOMTreeNode? parent)
        {
            bool hasAtLeastOneNonContainerNode = nodes.All(node => node.Element.IsContainer() == false);
            parent = null;
            var firstNode = nodes.FirstOrDefault();

            if (firstNode == null)
            {
                return false;
            }

            parent = firstNode.GetParent();

            while (!parent.IsRoot)
            {
                var allChildren = hasAtLeastOneNonContainerNode ? parent.GetFlatNonContainerChildren() : parent.GetFlatChildren();

                if (nodes.All(f => allChildren.Contains(f)))
                {
                    break;
                }

                parent = parent.GetParent();
            }

            return parent != null;
        }

        /// <summary>
        /// The element itself is the first candidate. The climb stops at the first ancestor that
        /// holds an input element outside the element's own subtree, so a chosen frame never spans
        /// another field. The last frame that passes filter wins, or any frame when filter is null.
        /// Example: the element holds input A and its parent holds A and B, so the parent is
        /// rejected. The root is never a candidate.
        /// </summary>
        public static bool TryFindParent(this DOMTreeNode element, Func<DOMTreeNode, bool>? filter, out DOMTreeNode? parent)
        {
            parent = null;

            if (element is null)
            {
                return false;
            }

            if (filter is null || filter!.Invoke(element))
            {
                parent = element;
            }

            var initialInputElements = new HashSet<DOMTreeNode>(
                                            element.GetFlatNonContainerChildren().Where(f => f.Element.IsInput()));

            for (var frame = element.GetParent(); (frame != null) && (frame is not { IsRoot: true }); frame = frame.GetParent())
            {
                if (frame.GetFlatNonContainerChildren().Where(f => f.Element.IsInput()).Any(f => !initialInputElements.Contains(f)))
                {
                    break;
                }

                if (filter is null || filter.Invoke(frame))
                {
                    parent = frame;
                }
            }

            return parent is not null;
        }
    }
}
