/*
 * Finds runs of three adjacent input or dropdown fields in a DOM tree that form a day-month-year
 * group, and links them as one date-time group. CollectDateTimeGroups widens each field's
 * container until it holds at least three inputs and splits that container's inputs into rows. It
 * passes each row of three or more to GetGroups, which moves a three-field window from left to
 * right and yields the groups that pass IsValid. For each group, the fields get the group as
 * GroupInfo, a label anchor is picked, and one leftmost field becomes the reference element
 * holding the joined values. A processed set stops fields already covered by a row from being
 * searched again.
 */
using UiPath.Shared.Anchor2;
using System.Collections.Generic;
using System.Linq;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Enums;

namespace UiPath.Semantic.Activities.Services
{
    internal class DOMDateGroupService : IDOMDateGroupService
    {
        private readonly IDOMGroupAutoAnchor _domGroupAutoAnchor;
        private readonly IDOMDateTimeService _domDateTimeService;

        public DOMDateGroupService(IDOMGroupAutoAnchor domGroupAutoAnchor, IDOMDateTimeService domDateTimeService)
        {
            _domGroupAutoAnchor = domGroupAutoAnchor;
            _domDateTimeService = domDateTimeService;
        }

        public void CollectDateTimeGroups(DOMTree tree)
        {
            var processed = new HashSet<DOMTreeNode>();

            foreach (var element in tree.GetNodes().Where(e => e.Element.ElementType == UIElementType.Input || e.Element.ElementType == UIElementType.DropDown))
            {
                if (processed.Contains(element)) continue;

                var container = element.GetParent();
                // At the root the loop stops even with fewer than three inputs, so the root then
                // serves as the container.
                while (!container.IsRoot)
                {
                    var inputsCount = container.GetFlatNonContainerChildren().Count(ch => ch.Element.IsInput());
                    if (inputsCount >= 3)
                        break;

                    container = container.GetParent();
                }

                var possibleGroups = container.GetFlatNonContainerChildren()
                    .Where(ch => ch.Element.IsInput())
                    .GroupByRow(c => c.Element.Area);

                foreach (var tuple in possibleGroups)
                {
                    var maybeGroup = tuple.Item2.ToArray();
                    // Each field in the row is marked processed even when the row is too short or
                    // yields no group, so its neighbours don't repeat the same search.
                    maybeGroup.ForEach(e => processed.Add(e));
                    if (maybeGroup.Length < 3)
                        continue;

                    foreach (var group in GetGroups(maybeGroup))
                    {
                        // This is set before GetGroups resumes, and GetGroups resets its window on
                        // any field that already has a date-time group.
                        group.Elements.ForEach(e => ((DOMRawUiNodeElement)e.Element).GroupInfo = group);

                        var groupArea = group.Elements.GetArea();

                        // The anchor shared by the most fields wins: anchors X, X, Y give X. On a
                        // tie, the anchor met first wins. Fields without a NodeAnchor take no
                        // part.
                        IRawUiNodeElement refAnchor = group.Elements
                            .Where(e => e.Element.Anchor?.NodeAnchor != null)
                            .GroupBy(e => e.Element.Anchor)
                            .OrderByDescending(g => g.Count())
                            .FirstOrDefault()?.Key.NodeAnchor;

                        // When refAnchor is set, at least one field carries it, so First always
                        // finds a field; otherwise every field qualifies.
                        var first = (DOMRawUiNodeElement)group.Elements
                            .Where(e => refAnchor == null || e.Element.Anchor?.NodeAnchor == refAnchor)
                            .OrderBy(e => e.Element.Area.Left)
                            .Select(e => e.Element)
                            .First();
                        var domNodes = group.Elements
                            .Select(e => e.Element)
                            .Cast<DOMRawUiNodeElement>()
                            .Select(e => tree.GetById(e.Id))
                            .ToArray();
                        // The group parent is the common parent when that parent is the root or
                        // has no IsGroup match from TryFindParent; otherwise it is the IsGroup
                        // node found.
                        if ((domNodes.TryFindCommonParent(out var common) && common.IsRoot)
                            || !common.TryFindParent(n => n.Element.DOMElement.IsGroup, out var groupParent))
                        {
                            groupParent = common;
                        }

                        // Anchor fallbacks in order: the majority anchor, then the group
                        // auto-anchor for the parent and the group's area, then GetSingleAnchor.
                        if (refAnchor == null && groupParent != null)
                        {
                            refAnchor = _domGroupAutoAnchor.GetGroupAutoAnchor(groupParent, groupArea);
                        }

                        if (refAnchor == null)
                        {
                            refAnchor = GetSingleAnchor(domNodes);
                        }

                        // When no group parent was found, the widened container's element is used.
                        group.Parent = groupParent?.Element ?? container.Element;
                        group.Label = refAnchor;

                        first.IsGroupRefElement = true;
                        // Values A, B, C, ordered left to right, become "A B C"; the other fields
                        // keep their own values.
                        first.Value = string.Join(" ", group.Elements.OrderBy(e => e.Element.Area.Left).Select(e => e.Element.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Keeps a window of up to three consecutive fields in left-to-right order. A valid window
        /// is yielded and cleared; an invalid one drops its leftmost field. For example, if [A, B,
        /// C] fails and D comes next, [B, C, D] is tested.
        /// </summary>
        private IEnumerable<DateTimeGroupInfo> GetGroups(IEnumerable<DOMTreeNode> row)
        {
            var nodes = new List<DOMTreeNode>();
            foreach (var node in row.OrderBy(e => e.Element.Area.Left))
            {
                var type = node.Element.ElementType;
                // A field already in a date-time group, or one of another type, breaks the run, so
                // a group never spans it.
                if (node.Element.GroupInfo is IDateTimeGroupInfo || (type != UIElementType.DropDown && type != UIElementType.Input))
                {
                    nodes.Clear();
                    continue;
                }
                nodes.Add(node);

                if (nodes.Count == 3)
                {
                    // Dropdowns not yet marked as components are classified by their options. A
                    // recognised type writes the component type, the date format and DateTimeInfo
                    // onto the element, and these stay even if the group then fails IsValid.
                    foreach (var daycomponent in nodes.Where(f => f.Element.DateTimeInfo?.Type != DateTimeType.Component && f.Element.ElementType == UIElementType.DropDown))
                    {
                        var el = daycomponent.Element;
                        var options = _domDateTimeService.GetComponentTypeByOptions(el.DOMElement);
                        if (options != DateTimeComponentType.None)
                        {
                            el.DOMElement.DateTimeType = DateTimeType.Component;
                            el.DOMElement.DateTimeComponentType = options;
                            var dateFormat = _domDateTimeService.GetDateFormat(el.DOMElement, el.WebContextData);
                            el.DOMElement.DateFormat = dateFormat?.Format;
                            el.DateTimeInfo = new DateTimeInfo(DateTimeType.Component,
                                options, dateFormat, true);
                        }
                    }

                    var group = new DateTimeGroupInfo();
                    foreach (var n in nodes)
                    {
                        group.AddElement(n.Element, GetDateTimeComponentType(n.Element), GetDateTimeComponentFormat(n.Element));
                    }

                    if (IsValid(group))
                    {
                        yield return group;
                        nodes.Clear();
                    }
                    else
                    {
                        nodes.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Both helpers return values only for Component date-time info; otherwise they return null
        /// or None.
        /// </summary>
        private static string GetDateTimeComponentFormat(DOMRawUiNodeElement element)
            => (element.DateTimeInfo is { Type: DateTimeType.Component }) ? element.DateTimeInfo.FormatInfo?.Format : null;
        private static DateTimeComponentType GetDateTimeComponentType(DOMRawUiNodeElement element)
            => element.DateTimeInfo is { Type: DateTimeType.Component } ? element.DateTimeInfo.ComponentType : DateTimeComponentType.None;

        /// <summary>
        /// This is the last anchor fallback; fields without an anchor are skipped.
        /// </summary>
        private static IRawUiNodeElement GetSingleAnchor(DOMTreeNode[] nodes)
        {
            IRawUiNodeElement result = null;
            foreach (var node in nodes)
            {
                var anchor = node.Element.Anchor;
                if (anchor != null)
                {
                    if (result == null)
                    {
                        result = anchor.NodeAnchor;
                    }

                    if (!ReferenceEquals(result, anchor))
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The group must pass IsDayMonthYear. Because prev is set only once, every field to the
        /// right is checked against the leftmost field, and each relation must report Multiline
        /// alignment.
        /// </summary>
        private static bool IsValid(IDateTimeGroupInfo group)
        {
            if (group == null) return false;
            if (!group.IsDayMonthYear()) return false;

            IGroupElementInfo prev = null;
            foreach (var el in group.Elements.OrderBy(e => e.Element.Area.Left))
            {
                if (prev == null)
                {
                    prev = el;
                    continue;
                }

                if (el.Element.Area.GetElementRelationData(prev.Element.Area).AlignmentType != RelationAlignmentType.Multiline)
                    return false;
            }

            return true;
        }
    }
}
