/*
 * Picks a text element to serve as the anchor for a group of inputs whose bounding area is given.
 * An existing anchor of a group parent is reused. Otherwise the code climbs from the parent toward
 * the root, collecting text nodes outside the area and recording how many levels up each was
 * found. A label-tagged candidate wins, then a legend-tagged one, and only then a geometric choice
 * among the collected texts.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class DOMGroupAutoAnchor : IDOMGroupAutoAnchor
{
    public DOMRawUiNodeElement GetGroupAutoAnchor(DOMTreeNode parent, Rectangle area)
    {
        // A root or missing parent yields null because there is no group container to search from.
        if (parent is null || parent.IsRoot)
        {
            return null;
        }

        if (parent.Element.DOMElement.IsGroup)
        {
            // A group parent whose anchor is a raw DOM node reuses it; any other kind of anchor
            // falls through to the search.
            var parentAnchor = parent.Element.Anchor?.NodeAnchor as DOMRawUiNodeElement;
            if (parentAnchor is not null)
            {
                return parentAnchor;
            }
        }

        // find labels by tag and geometrical
        var initialInputElements = new HashSet<DOMTreeNode>(parent
            .GetFlatNonContainerChildren()
            .Where(f => f.Element.IsInput()));
        var candidates = new Dictionary<DOMTreeNode, int>();
        var currentNode = parent;
        var currentHierarchyLevel = 0;
        while (currentNode.IsRoot == false)
        {
            var currentChildren = currentNode.GetFlatNonContainerChildren();
            if (currentNode != parent)
            {
                // Climbing stops once an ancestor holds an input that is not under the original
                // parent, since its texts could belong to other inputs.
                if (currentChildren.Where(f => f.Element.IsInput()).Any(f => initialInputElements.Contains(f) == false))
                {
                    break;
                }
            }

            var newCandidates = currentChildren
                .Where(f => candidates.ContainsKey(f) == false && IsValidLabelCandidate(f, area))
                .ToArray();
            // More than five new texts at one level means the scope has grown too broad, so that
            // level is discarded and the search ends; texts from earlier levels stay.
            if (newCandidates.Length > 5)
            {
                break;
            }

            var distance = currentHierarchyLevel;
            newCandidates.ForEach(text => candidates.Add(text, distance));

            currentNode = currentNode.GetParent();
            currentHierarchyLevel++;
        }

        // get group anchor by tag
        var texts = candidates.Select(f => f.Key).ToArray();
        var textTags = texts.FirstOrDefault(f => f.Element.DOMElement.IsLabelByTag());
        if (textTags is not null)
        {
            return textTags.Element;
        }

        // legend tag
        var legend = texts.FirstOrDefault(f => f.Element.DOMElement.IsLegendByTag());
        if (legend is not null)
        {
            return legend.Element;
        }

        return GetGeometricalLabel(candidates, parent, area);
    }

    private static bool IsValidLabelCandidate(DOMTreeNode label, Rectangle radioArea)
    {
        if (label.Element.DOMElement.IsUsedAsAnchor)
        {
            return false;
        }

        // Text lying wholly inside the group area is part of the group itself and is not taken as
        // its label.
        if (radioArea.Contains(label.Element.Area))
        {
            return false;
        }

        if (label.Element.DOMElement.HasValidText() == false)
        {
            return false;
        }

        var parent = label.GetParent();
        // Text whose parent also carries text is skipped, so only the outer text-bearing node of a
        // nested pair is considered.
        if (parent is not null && parent.Element.DOMElement.HasValidText())
        {
            return false;
        }

        return true;
    }

    private static DOMRawUiNodeElement GetGeometricalLabel(
        IDictionary<DOMTreeNode, int> texts,
        DOMTreeNode parent,
        Rectangle area)
    {
        var allCandidates = new List<(DOMTreeNode Node, double Distance, bool IsAligned)>();
        foreach (var text in texts.Select(f => f.Key))
        {
            var elementRelationData = parent.Element.Area.GetElementRelationData(text.Element.Area);
            allCandidates.Add((
                text,
                elementRelationData.Distance,
                elementRelationData.AlignmentType is RelationAlignmentType.Reverse or RelationAlignmentType.Undefined
            ));
        }

        var correctAligned = allCandidates.Where(f => f.IsAligned).ToArray();
        if (correctAligned.Length > 0)
        {
            // Any aligned text wins, taking the first in OrderByRow order over element areas;
            // distance is ignored in this branch.
            var result = correctAligned.OrderByRow(f => f.Node.Element.Area).FirstOrDefault();
            return result.Node.Element;
        }

        var topCandidate = allCandidates
            .Where(f => IsValidGeometricalLabelCandidate(f.Node, area, texts[f.Node]))
            .MinByOrDefault(f => f.Distance)
            .Node;
        // The null-conditional returns null when the selected tuple carries no node.
        return topCandidate?.Element;
    }

    private static bool IsValidGeometricalLabelCandidate(
        DOMTreeNode label,
        Rectangle radiosArea,
        int hierarchyDistance)
    {
        if (label.Element.Text.Length > 120)
        {
            return false;
        }

        // The label must start above the area's bottom and left of its right edge: with the area's
        // bottom at 200, text whose top is 210 is rejected.
        if (label.Element.Area.Top >= radiosArea.Bottom || label.Element.Area.Left >= radiosArea.Right)
        {
            return false;
        }

        // Only texts found at the parent's own level (0) or one level above it (1) qualify.
        if (hierarchyDistance > 1)
        {
            return false;
        }

        return true;
    }
}
