/*
 * Finds radio buttons in a DOM tree and links each one to a shared group description. It works in
 * two passes. The first pass groups buttons that share a non-blank name attribute. The second pass
 * groups the remaining buttons by their position in the tree: it starts at each button's direct
 * parent and climbs one level per round until lone buttons meet at a shared ancestor. Both passes
 * build groups through TryGetRadioGroup and apply them through CreateRadioGroup. That method
 * records every applied member in a shared processed set, so the hierarchy pass ignores buttons
 * the name pass has already grouped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Anchor2;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services
{
    internal class DOMExtractorRadioService : IDOMExtractorRadioService
    {
        #region Constructors

        /// <summary>
        /// The auto-anchor service is used only by TryGetRadioGroup, to find a label element
        /// covering the whole group.
        /// </summary>
        public DOMExtractorRadioService(IDOMGroupAutoAnchor domGroupAutoAnchor)
        {
            _domGroupAutoAnchor = domGroupAutoAnchor;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns GroupInfo on the tree's radio elements in place; nothing is returned.
        /// </summary>
        public void CollectRadioButtonGroups(DOMTree tree)
        {
            // Filled only by CreateRadioGroup. It holds the anchored members of every applied
            // group, so later checks in both passes skip them.
            var processed = new HashSet<DOMTreeNode>();
            // Sorting by name keeps same-name buttons together; LINQ ordering is stable, so equal
            // names keep tree order. Within a name, the first button in tree order is met first
            // and becomes the group's reference element.
            var radioNodes = tree.GetNodes()
                                 .Where(f => f.Element.ElementType == UIAutomationNext.Enums.UIElementType.RadioButton)
                                 .OrderByDescending(f => f.Element.DOMElement.Name)
                                 .ToArray();

            foreach (var node in radioNodes)
            {
                if (!processed.Contains(node)
                    && TryGetRadioName(node, out var name)
                    && TryGetRadioGroupByName(name, radioNodes, out var group))
                {
                    CreateRadioGroup(node, group, processed);
                }
            }

            // The hierarchy groups are all computed before any of them is applied. Each node sits
            // in only one parent bucket per round and is dropped once its bucket has siblings, so
            // no node joins two of these groups. Items is never empty here because
            // TryGetRadioGroup needs at least two members.
            foreach (var group in GetRadioGroupsByHierarchy(radioNodes, processed))
            {
                CreateRadioGroup(group.Items.First(), group, processed);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Succeeds only when at least two buttons carry this exact, case-sensitive name, a common
        /// parent exists for them, and TryGetRadioGroup accepts them.
        /// </summary>
        private bool TryGetRadioGroupByName(string name, DOMTreeNode[] radioNodes, out DOMTreeRadioGroup group)
        {
            group = null;

            var samenameButtons = GetRadioButtonsByName(name, radioNodes).ToArray();
            if (samenameButtons.Length < 2)
            {
                return false;
            }

            if (!samenameButtons.TryFindCommonParent(out var parent))
            {
                return false;
            }

            return TryGetRadioGroup(samenameButtons, parent, out group);
        }

        /// <summary>
        /// Buckets the still-ungrouped buttons by their direct parent. Each round tries to form a
        /// group per bucket. Buckets with one button move up to the grandparent, and buckets with
        /// several buttons are dropped whether or not a group formed.
        /// </summary>
        private IEnumerable<DOMTreeRadioGroup> GetRadioGroupsByHierarchy(DOMTreeNode[] radioNodes, HashSet<DOMTreeNode> processed)
        {
            var result = new List<DOMTreeRadioGroup>();
            // The two dictionaries swap roles every round. The next round is filled into the empty
            // one, and then the old one is cleared.
            var nodesByParent = new Dictionary<DOMTreeNode, List<DOMTreeNode>>();
            var updatedNodesByParent = new Dictionary<DOMTreeNode, List<DOMTreeNode>>();

            foreach (var node in radioNodes)
            {
                if (processed.Contains(node))
                {
                    continue;
                }

                var parent = node.GetParent();
                if (parent == null)
                {
                    continue;
                }

                if (nodesByParent.ContainsKey(parent))
                {
                    nodesByParent[parent].Add(node);
                }
                else
                {
                    nodesByParent[parent] = new List<DOMTreeNode> { node };
                }
            }

            // Ends because each round either drops an entry or moves it one level up. Entries stop
            // at a node with no parent or no Element. For example, lone buttons under parents P1
            // and P2 both move to grandparent G and are tried together in the next round.
            while (nodesByParent.Count > 0)
            {
                GetCurrentRadioGroupsByHierarchy(nodesByParent, result);
                StepUpInHierarchy(nodesByParent, updatedNodesByParent);
                (nodesByParent, updatedNodesByParent) = (updatedNodesByParent, nodesByParent);
                updatedNodesByParent.Clear();
            }

            return result;
        }

        /// <summary>
        /// Evaluates the buckets of the current level and appends a group for each one that
        /// qualifies.
        /// </summary>
        private void GetCurrentRadioGroupsByHierarchy(Dictionary<DOMTreeNode, List<DOMTreeNode>> nodesByParent, List<DOMTreeRadioGroup> groups)
        {
            nodesByParent.ForEach(entry =>
            {
                var nodes = entry.Value;

                if (nodes.Count == 1)
                {
                    return;
                }

                var firstCandidate = nodes.First();
                // Checks whether any other button in the bucket lies to the right of the first
                // button, judged by location and size with s_relationOptions.
                var areCandidateAndPotentialFriends = nodes.Any(e => e != firstCandidate && firstCandidate.Element.DOMElement.AbsoluteRegion.GetElementRelationData(e.Element.DOMElement.AbsoluteRegion, s_relationOptions).AlignmentType == RelationAlignmentType.Right);

                // Do not continue if the first element on the selected line is alraedy recognized as a candidate in right side of another element on the same line
                // Example: If we have Male and Female options on the same line, do not create a hierarchy group that handles both options if the already a radio group with Male option as anchor
                if (areCandidateAndPotentialFriends)
                {
                    return;
                }

                if (TryGetRadioGroup(nodes.ToArray(), entry.Key, out var group))
                {
                    groups.Add(group);
                }
            });
        }

        /// <summary>
        /// Only buttons whose anchor has non-blank ContentText become members. Unanchored buttons
        /// are left out of both Elements and Items, and at least two anchored buttons are required.
        /// </summary>
        private bool TryGetRadioGroup(DOMTreeNode[] radioNodes, DOMTreeNode parent, out DOMTreeRadioGroup group)
        {
            group = null;

            var radioItems = new List<RadioItemInfo>(radioNodes.Length);
            var pinnedRadioItems = new List<DOMTreeNode>();

            foreach (var radioNode in radioNodes)
            {
                if (!string.IsNullOrWhiteSpace(radioNode.Element.Anchor?.ContentText))
                {
                    pinnedRadioItems.Add(radioNode);
                    radioItems.Add(new RadioItemInfo
                    {
                        IsSelected = radioNode.Element.DOMElement.IsSelected,
                        Element = radioNode.Element
                    });
                }
            }

            if (radioItems.Count < 2)
            {
                return false;
            }

            var referenceParent = parent;
            // Widens the reference to an enclosing ancestor marked as a group when one is found. A
            // root parent is kept as it is.
            if (!parent.IsRoot && parent.TryFindParent(n => n.Element.DOMElement.IsGroup, out var newParent))
            {
                referenceParent = newParent;
            }

            // Searches for a label element for the whole group under the reference parent, within
            // the area the member items cover.
            var allRadioElementsDivAutoAnchor = _domGroupAutoAnchor.GetGroupAutoAnchor(referenceParent, radioItems.GetArea());

            if (allRadioElementsDivAutoAnchor != null)
            {
                // Marks the found label element as used, so the DOM element records that it
                // already serves as an anchor.
                allRadioElementsDivAutoAnchor.DOMElement.IsUsedAsAnchor = true;
            }

            // The text label is chosen in order: the group anchor's text, then the reference
            // parent's main auto-anchor text, then the members' labels joined with "/". For
            // example, two items labelled A and B give "A/B".
            var label = allRadioElementsDivAutoAnchor?.Text;
            if (string.IsNullOrWhiteSpace(label))
            {
                if (referenceParent?.Element != null && !string.IsNullOrWhiteSpace(referenceParent.Element.DOMElement.MainAutoAnchor?.Text))
                {
                    label = referenceParent.Element.DOMElement.MainAutoAnchor.Text;
                }
            }

            if (string.IsNullOrWhiteSpace(label))
            {
                label = string.Join("/", radioItems.Select(f => f.Label));
            }

            // Label holds the anchor element when there is one. TextLabel is filled only when no
            // anchor element was found.
            group = new DOMTreeRadioGroup
            {
                Info = new RadioButtonGroupInfo
                {
                    Label = allRadioElementsDivAutoAnchor,
                    TextLabel = allRadioElementsDivAutoAnchor == null ? label : null,
                    Parent = referenceParent?.Element,
                    Elements = radioItems
                },
                Items = pinnedRadioItems.ToArray(),
                Parent = referenceParent
            };
            return true;
        }

        /// <summary>
        /// Carries each single-button bucket up to its grandparent, merging buckets that meet under
        /// the same grandparent. The list is moved rather than copied, so later merges extend it in
        /// place.
        /// </summary>
        private static void StepUpInHierarchy(Dictionary<DOMTreeNode, List<DOMTreeNode>> currentNodesByParent, Dictionary<DOMTreeNode, List<DOMTreeNode>> updatedNodesByParent)
        {
            currentNodesByParent.ForEach(entry =>
            {
                // Buckets with several buttons have already been tried at this level and are not
                // carried upward.
                if (entry.Value.Count > 1)
                {
                    return;
                }

                var parent = entry.Key.GetParent();
                if (parent?.Element == null)
                {
                    return;
                }

                if (updatedNodesByParent.TryGetValue(parent, out var parentNodes))
                {
                    parentNodes.AddRange(entry.Value);
                }
                else
                {
                    updatedNodesByParent[parent] = entry.Value;
                }
            });
        }

        /// <summary>
        /// Sets the reference flag only on radioNode. Every anchored member gets the group info and
        /// is added to processed; unanchored buttons stay out of processed.
        /// </summary>
        private static void CreateRadioGroup(DOMTreeNode radioNode, DOMTreeRadioGroup group, HashSet<DOMTreeNode> processed)
        {
            if (radioNode.Element == null)
            {
                return;
            }

            radioNode.Element.GroupInfo = group.Info;
            radioNode.Element.IsGroupRefElement = true;
            group.Items.ForEach(f =>
            {
                f.Element.GroupInfo = group.Info;
                processed.Add(f);
            });
        }

        /// <summary>
        /// Compares names with ordinal, case-sensitive equality and skips buttons whose name is
        /// blank.
        /// </summary>
        private static IEnumerable<DOMTreeNode> GetRadioButtonsByName(string name, IEnumerable<DOMTreeNode> radioNodes)
        {
            return radioNodes.Where(x => TryGetRadioName(x, out var n) && n == name);
        }

        private static bool TryGetRadioName(DOMTreeNode node, out string name)
        {
            name = node.Element.DOMElement.Name;
            return !string.IsNullOrWhiteSpace(name);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Used only for the right-alignment check. It compares location and size, with responsive
        /// handling turned off and the default thresholds.
        /// </summary>
        private static readonly IRelationOptions s_relationOptions = new RelationOptions
        {
            Factors = PositionFactors.Location | PositionFactors.Size,
            IsResponsiveEnabled = false,
            Provider = DefaultThresholdProvider.Instance
        };

        private readonly IDOMGroupAutoAnchor _domGroupAutoAnchor;

        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs the group description with the anchored member nodes and the reference parent they
        /// were grouped under.
        /// </summary>
        private class DOMTreeRadioGroup
        {
            #region Public Properties

            public RadioButtonGroupInfo Info { get; init; }

            public DOMTreeNode[] Items { get; init; }

            public DOMTreeNode Parent { get; set; }

            #endregion
        }

        #endregion
    }
}
