/*
 * Picks a nearby text node in a DOM tree to act as a geometric anchor for input elements such as
 * fields, combo boxes, lists, check boxes and radios. SetAutoAnchors walks every input that lacks
 * a strong anchor. For each one it runs an ordered chain of strategies (containment, single-input
 * alignment, closest alignment, shared label) and takes the first node returned, attaching it as
 * the input's main anchor and flagging it as used. That flag is shared state: later inputs skip
 * used text nodes, except where a shared-label map built in the same pass lets several inputs
 * reuse one label. GetAutoAnchor runs the same chain for one node, without the map and without
 * marking anything.
 */
using System.Drawing.Drawing2D;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal class DOMGeometricAutoAnchor : IDOMGeometricAutoAnchor
{
    private readonly ITaggedLogger _logger;

    public DOMGeometricAutoAnchor(ITaggedLoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create<DOMGeometricAutoAnchor>();
    }

    /// <summary>
    /// Inputs are visited in GetNodes order, and each chosen anchor is marked used, so an earlier
    /// input can take a label that a later input would otherwise have got.
    /// </summary>
    public void SetAutoAnchors(DOMTree tree)
    {
        // Maps a label claimed by the shared-label strategy to the sibling inputs allowed to reuse
        // it, and lives only for this pass.
        var labelsMultiUsage = new Dictionary<DOMTreeNode, List<DOMTreeNode>>();
        foreach (var input in tree.GetNodes().Where(e => e.Element.IsInput() && !e.Element.Anchor.IsStrongAnchor()))
        {
            // When the input has no text anchor yet, or its element or anchor is null, loose
            // geometric matching is also allowed. With a text anchor present only Safe is used, so
            // the single-input step accepts just a label tag.
            var strategies = input.Element?.Anchor?.TextAnchor.IsNullOrWhiteSpace() ?? true
                ? Strategies.Safe | Strategies.Loose
                : Strategies.Safe;

            // GetAutoAnchorInternal is lazy, so FirstOrDefault stops running strategies at the
            // first non-null candidate.
            var anchor = GetAutoAnchorInternal(input, labelsMultiUsage, strategies).FirstOrDefault(e => e != null);
            if (anchor != null)
            {
                var descriptor = new AutoAnchorDescriptor(anchor.Element, AutoAnchorType.Geometric, true);
                input.Element.AddMainAnchor(descriptor);
                // Marking the anchor makes IsEligibleForAnchor and the single-label checks reject
                // it for later inputs.
                anchor.Element.DOMElement.IsUsedAsAnchor = true;
            }
        }
    }

    public DOMTreeNode GetAutoAnchor(DOMTreeNode node)
    {
        // No shared-label map is passed, so the last strategy always returns null here, and the
        // result is neither attached nor marked.
        return node != null
            ? GetAutoAnchorInternal(node, null, Strategies.All).FirstOrDefault(e => e != null)
            : null;
    }

    /// <summary>
    /// Yields one candidate per strategy, possibly null, in priority order. Containment runs only
    /// under Safe and closest alignment only under Loose, while the single-input alignment and
    /// shared-label steps run for any flags.
    /// </summary>
    private IEnumerable<DOMTreeNode> GetAutoAnchorInternal(DOMTreeNode root, Dictionary<DOMTreeNode, List<DOMTreeNode>> labelsMultiUsage, Strategies strategies)
    {
        if (strategies.HasFlag(Strategies.Safe))
        {
            yield return TryGetByContained(root);
        }

        yield return TryGetByAlignmentSingleInput(root, !strategies.HasFlag(Strategies.Loose));

        if (strategies.HasFlag(Strategies.Loose))
        {
            yield return TryGetByAlignmentClosest(root);
        }

        yield return TryGetByMultiInputToSameLabel(root, labelsMultiUsage);
    }

    /// <summary>
    /// Looks for a text node whose region contains the input: first the direct parent, then the
    /// grandparent, then an eligible child at that level.
    /// </summary>
    private DOMTreeNode TryGetByContained(DOMTreeNode node)
    {
        var parent = node.GetParent();
        if (parent == null)
        {
            return null;
        }

        // use direct parent
        if (IsEligibleAnchorByContained(parent, node))
        {
            Log(node, parent, nameof(TryGetByContained) + " ::: use direct parent");
            return parent;
        }

        // use 2 level parent
        var children = parent.GetFlatNonContainerChildren();
        if (children == null)
        {
            return null;
        }

        // When the parent holds only one flattened child, the search widens to the grandparent's
        // children, so an input wrapped alone in its own element is compared with the wrapper's
        // siblings.
        parent = parent.GetParent();
        if (children.Length == 1 && parent != null)
        {
            children = parent.GetFlatNonContainerChildren();
        }

        // Any other input at this level makes containment ambiguous, so the step gives up.
        if (children == null || children.Any(e => e.Element.IsInput() && e != node))
        {
            return null;
        }

        // parent may be null here; IsEligibleForAnchor returns false for null before any region is
        // read.
        if (IsEligibleAnchorByContained(parent, node))
        {
            Log(node, parent, nameof(TryGetByContained) + " ::: use level 2 parent");
            return parent;
        }

        return children.Where(e => IsEligibleAnchorByContained(e, node)).SingleOrDefaultSafe();
    }

    private static bool IsEligibleAnchorByContained(DOMTreeNode textElem, DOMTreeNode inputElem)
    {
        return IsEligibleForAnchor(textElem, inputElem) && IsValidContainedText(textElem, inputElem);
    }

    /// <summary>
    /// Check boxes and radios accept containment either way, since the label may sit inside the
    /// control's region or wrap it; other inputs need the text region to contain the input region.
    /// </summary>
    private static bool IsValidContainedText(DOMTreeNode text, DOMTreeNode element)
    {
        return element.Element.ElementType switch
        {
            UiPath.UIAutomationNext.Enums.UIElementType.CheckBox or
            UiPath.UIAutomationNext.Enums.UIElementType.Radio =>
                text.Element.DOMElement.AbsoluteRegion.Contains(element.Element.DOMElement.AbsoluteRegion)
                || element.Element.DOMElement.AbsoluteRegion.Contains(text.Element.DOMElement.AbsoluteRegion),
            _ => text.Element.DOMElement.AbsoluteRegion.Contains(element.Element.DOMElement.AbsoluteRegion),
        };
    }

    private DOMTreeNode TryGetByAlignmentSingleInput(DOMTreeNode node, bool useLabelOnly)
    {
        // Uses siblings from the highest ancestor level that holds at most one input, so any text
        // found there relates only to this input.
        var siblings = GetChildrenWhileSingleInput(node);
        if (siblings == null)
        {
            return null;
        }

        var textSiblings = siblings.Where(e => e.Element.IsText()).ToList();
        if (textSiblings.Count == 0)
        {
            return null;
        }

        // use directly the only label tag
        var singleLabel = textSiblings.Where(e => e.Element.DOMElement.IsLabelByTag()).SingleOrDefaultSafe();
        // A label tag is returned if unused, without the other eligibility checks applied further
        // down.
        if (singleLabel != null && !singleLabel.Element.DOMElement.IsUsedAsAnchor)
        {
            Log(node, singleLabel, nameof(TryGetByAlignmentSingleInput) + " ::: single label");
            return singleLabel;
        }

        if (useLabelOnly)
        {
            return null;
        }

        // Only eligible text siblings are measured, each paired with its relation to the input's
        // area.
        var siblingRelation = textSiblings.Where(IsEligibleForAnchor).Select(e => new
        {
            Anchor = e,
            Relation = node.Element.Area.GetElementRelationData(e.Element.Area)
        }).ToList();

        // order matters, if we did not found an anchor to the left, 
        // anchors to the right and above are preferred over the ones to the bottom
        switch (node.Element.DOMElement.ElementType)
        {
            case UIElementType.Field:
            case UIElementType.ComboBox:
            case UIElementType.List:
                var toLeftOrTop = siblingRelation
                    .Where(a => a.Relation.AlignmentType is RelationAlignmentType.AnchorOnLeft or RelationAlignmentType.AnchorOnTop)
                    .SingleOrDefaultSafe();
                if (toLeftOrTop != null)
                {
                    Log(node, toLeftOrTop.Anchor, nameof(TryGetByAlignmentSingleInput) + " ::: single label by relation AnchorOnLeft or AnchorOnTop");
                    return toLeftOrTop.Anchor;
                }

                var toBottom = siblingRelation.Where(a => a.Relation.AnchorTargetAlignmentType == RelationAlignmentType.AnchorOnBottom).SingleOrDefaultSafe();
                if (toBottom != null)
                {
                    Log(node, toBottom.Anchor, nameof(TryGetByAlignmentSingleInput) + " ::: single label by relation AnchorOnBottom");
                    return toBottom.Anchor;
                }
                break;
        }

        switch (node.Element.DOMElement.ElementType)
        {
            case UIElementType.CheckBox:
            case UIElementType.Radio:
                // Check boxes and radios look only to their right in this step.
                var toRight = siblingRelation.Where(a => a.Relation.AlignmentType == RelationAlignmentType.AnchorOnRight).SingleOrDefaultSafe();
                if (toRight != null)
                {
                    Log(node, toRight.Anchor, nameof(TryGetByAlignmentSingleInput) + " ::: single label by relation AnchorOnRight");
                    return toRight.Anchor;
                }

                break;
        }

        return null;
    }

    private DOMTreeNode TryGetByAlignmentClosest(DOMTreeNode node)
    {
        // Unlike the single-input step, levels with several inputs are allowed here. Candidates in
        // each direction are narrowed to the smallest Distance, and one is rejected if the line to
        // it crosses another element.
        var siblings = GetChildrenWhileSingleInput(node, true);
        if (siblings == null)
        {
            return null;
        }

        var siblingsFilter = siblings.Where(IsEligibleForAnchor).ToList();
        if (siblingsFilter.Count == 0)
        {
            return null;
        }

        var siblingRelation = siblingsFilter.Select(e => new
        {
            Anchor = e,
            Relation = node.Element.Area.GetElementRelationData(e.Element.Area)
        }).ToList();

        switch (node.Element.DOMElement.ElementType)
        {
            case UIElementType.Field:
            case UIElementType.ComboBox:
            case UIElementType.List:
                // order matters, if we did not found an anchor to the left, 
                // anchors to the right and above are preferred over the ones to the bottom
                var toLeftOrTop = siblingRelation
                    .Where(a => a.Relation.AlignmentType is RelationAlignmentType.AnchorOnLeft or RelationAlignmentType.AnchorOnTop)
                    .MinByOrDefault(a => a.Relation.Distance);
                if (toLeftOrTop != null && AnchorDoesNotIntersectOtherElements(node, toLeftOrTop.Anchor, siblings))
                {
                    Log(node, toLeftOrTop.Anchor, nameof(TryGetByAlignmentClosest) + " ::: single label by relation AnchorOnLeft or AnchorOnTop");
                    return toLeftOrTop.Anchor;
                }

                var toBottom = siblingRelation.Where(a => a.Relation.AnchorTargetAlignmentType == RelationAlignmentType.AnchorOnBottom)
                    .MinByOrDefault(a => a.Relation.Distance);
                if (toBottom != null && AnchorDoesNotIntersectOtherElements(node, toBottom.Anchor, siblings))
                {
                    Log(node, toBottom.Anchor, nameof(TryGetByAlignmentClosest) + " ::: single label by relation AnchorOnBottom");
                    return toBottom.Anchor;
                }

                break;
        }

        switch (node.Element.DOMElement.ElementType)
        {
            case UIElementType.CheckBox:
            case UIElementType.Radio:
                // Check boxes and radios try the nearest text on the right first, then the nearest
                // on the left.
                var toRight = siblingRelation.Where(a => a.Relation.AlignmentType == RelationAlignmentType.AnchorOnRight)
                    .MinByOrDefault(a => a.Relation.Distance);
                if (toRight != null && AnchorDoesNotIntersectOtherElements(node, toRight.Anchor, siblings))
                {
                    Log(node, toRight.Anchor, nameof(TryGetByAlignmentClosest) + " ::: single label by relation AnchorOnRight");
                    return toRight.Anchor;
                }

                var toLeft = siblingRelation.Where(a => a.Relation.AlignmentType == RelationAlignmentType.AnchorOnLeft)
                    .MinByOrDefault(a => a.Relation.Distance);
                if (toLeft != null && AnchorDoesNotIntersectOtherElements(node, toLeft.Anchor, siblings))
                {
                    Log(node, toLeft.Anchor, nameof(TryGetByAlignmentClosest) + " ::: single label by relation AnchorOnLeft");
                    return toLeft.Anchor;
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Draws a segment from the target's center to the anchor's center and returns true when it
    /// crosses no other input or text sibling. The target and anchor themselves are skipped by
    /// comparing their areas.
    /// </summary>
    private static bool AnchorDoesNotIntersectOtherElements(DOMTreeNode target, DOMTreeNode anchor, DOMTreeNode[] children)
    {
        var targetArea = target.Element.Area;
        var anchorArea = anchor.Element.Area;
        var refLine = new Segment(targetArea.Center(), anchorArea.Center());

        return children
            .Where(c => c.Element.Area != targetArea
                        && c.Element.Area != anchorArea
                        && (c.Element.IsInput() || c.Element.IsText())
                        && refLine.Intersects(c.Element.Area))
            .ToList()
            .Count == 0;
    }

    /// <summary>
    /// Lets several inputs in one group share a single label tag. The first input to claim it
    /// records all sibling inputs in labelsMultiUsage, and those inputs may then take it even
    /// though it is already marked used. Example: label L with inputs A and B; A gets L and stores
    /// L with [A, B]; B then finds L used but listed for B, so B gets L too.
    /// </summary>
    private DOMTreeNode TryGetByMultiInputToSameLabel(DOMTreeNode node, IDictionary<DOMTreeNode, List<DOMTreeNode>> labelsMultiUsage)
    {
        if (labelsMultiUsage == null)
        {
            return null;
        }

        var siblings = GetChildrenWhileSingleInput(node, true);
        if (siblings == null)
        {
            return null;
        }

        var singleLabel = siblings
            .Where(e => e.Element.IsText() && e.Element.DOMElement.IsLabelByTag())
            .SingleOrDefaultSafe();
        if (singleLabel == null)
        {
            return null;
        }

        // A label marked used by another strategy has no map entry, so it is refused.
        if (singleLabel.Element.DOMElement.IsUsedAsAnchor
            && (!labelsMultiUsage.TryGetValue(singleLabel, out var usage) || !usage.Contains(node)))
        {
            return null;
        }

        if (singleLabel.Element.DOMElement.ContainedByElement != null)
        {
            return null;
        }

        // TryAdd keeps the first recorded input list; later claims do not overwrite it.
        labelsMultiUsage.TryAdd(singleLabel, siblings.Where(ch => ch.Element.IsInput()).ToList());
        Log(node, singleLabel, nameof(TryGetByMultiInputToSameLabel) + " ::: ");
        return singleLabel;
    }

    private void Log(DOMTreeNode target, DOMTreeNode anchor, string prefix)
    {
        // Writes only when a logger and its Debug writer exist.
        _logger?.Debug?.Write($"{prefix} - label '{anchor.Element?.Text}' with ExtractionId={anchor.Element?.DOMElement?.ElementExtractionId}" +
                              $" for target={target.Element?.ElementType} with ExtractionId={target.Element?.DOMElement?.ElementExtractionId}");
    }

    // Find current level logical siblings
    private static DOMTreeNode[] GetChildrenWhileSingleInput(DOMTreeNode node, bool allowMoreThan1Input = false)
    {
        // Climbs ancestors, keeping the flattened children of each parent level. It returns the
        // last accepted level, or null if the node has no parent or the first level is rejected.
        DOMTreeNode[] children = null;
        var noOfInputs = 0;
        // own records whether the last multi-input level contained text.
        var own = false;
        while (node?.GetParent() != null)
        {
            var current = node.GetParent().GetFlatNonContainerChildren();
            var inputs = current.Count(e => e.Element.IsInput());
            if (inputs > 1)
            {
                // Without allowMoreThan1Input, the first level with two or more inputs stops the
                // climb. With it, the climb stops only when an earlier multi-input level had text
                // and this level has more inputs. Example: levels with 1, 2 (with text), then 5
                // inputs return the 2-input level; if that level had no text, the climb goes on.
                if (!allowMoreThan1Input || (noOfInputs != 0 && noOfInputs < inputs) && own)
                {
                    break;
                }

                noOfInputs = inputs;
                own = current.Any(t => t.Element.IsText());
            }

            // Levels with one input always pass, so a lone input on a page climbs all the way to
            // the root's children.
            children = current;
            node = node.GetParent();
        }

        return children;
    }

    private static bool IsEligibleForAnchor(DOMTreeNode node) => IsEligibleForAnchor(node, null);
    /// <summary>
    /// A node qualifies when it is a non-root, unused text node that no other element contains, and
    /// none of its flattened children is an input other than inputElementToIgnore.
    /// </summary>
    private static bool IsEligibleForAnchor(DOMTreeNode node, DOMTreeNode inputElementToIgnore) => node != null
        && !node.IsRoot
        && node.Element.IsText()
        && !node.Element.DOMElement.IsUsedAsAnchor
        && node.Element.DOMElement.ContainedByElement == null
        && !node.GetFlatNonContainerChildren().Any(ch => ch.Element.IsInput() && ch != inputElementToIgnore);

    /// <summary>
    /// Values are bits tested with HasFlag; All is Safe and Loose combined.
    /// </summary>
    private enum Strategies
    {
        None = 0,
        Safe = 1,
        Loose = 2,
        All = 3,
    }
}
