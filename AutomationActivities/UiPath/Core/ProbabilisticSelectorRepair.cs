using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Core.Activities.Selectors;

namespace UiPath.Core
{
    /// <summary>
    /// Repairs a selector that no longer finds its element: tag by tag from the desktop down, a tag
    /// that finds no element whole is tried with fewer of its attributes (a changed title, say, is
    /// dropped), keeping the most attributes that still find one.
    /// </summary>
    public class ProbabilisticSelectorRepair
    {
        private readonly Func<UiNode> _desktop;

        public ProbabilisticSelectorRepair()
        {
            _desktop = () => UiElement.DesktopNode?.Invoke();
        }

        /// <summary>
        /// The elements the repaired selector leads through, one per tag; false when a tag finds
        /// an element only with none of its attributes, or the driver is not there.
        /// </summary>
        /// <param name="context">Not used; the search starts at the desktop.</param>
        /// <param name="element">The element being edited, whose scale the found elements take.</param>
        /// <param name="tags">The full selector's tags.</param>
        /// <param name="hierarchy">The found elements, from the top-level window down.</param>
        public bool TryRepairSelector(object context, UiElement element, IReadOnlyList<SelectorTag> tags, out HierarchyElement[] hierarchy)
        {
            hierarchy = null;
            var desktop = _desktop();
            if (desktop == null || tags == null || tags.Count == 0)
            {
                return false;
            }

            var found = new List<SelectorTag>();
            var result = new List<HierarchyElement>();
            foreach (var tag in tags)
            {
                if (!TryMatch(desktop, found, tag, out var matched, out var node, out var ratio))
                {
                    return false;
                }

                found.Add(matched);
                var foundElement = UiElement.From(node);
                if (element != null)
                {
                    foundElement.ScaleFactor = element.ScaleFactor;
                    foundElement.AppZoomFactor = element.AppZoomFactor;
                }

                result.Add(new HierarchyElement(matched, foundElement, ratio));
            }

            hierarchy = result.ToArray();
            return true;
        }

        private static bool TryMatch(UiNode desktop, List<SelectorTag> prefix, SelectorTag tag, out SelectorTag matched, out UiNode node, out double ratio)
        {
            var all = tag.GetAttributes().Where(a => a.IsActive()).ToList();
            var keep = all;
            while (true)
            {
                if (TryFind(desktop, prefix, tag.Name, keep, out matched, out node))
                {
                    return Accept(all, keep, out ratio);
                }

                if (keep.Count == 0)
                {
                    ratio = 0;
                    return false;
                }

                // One attribute less: the first whose removal finds an element wins.
                foreach (var dropped in keep)
                {
                    var fewer = keep.Where(a => !ReferenceEquals(a, dropped)).ToList();
                    if (TryFind(desktop, prefix, tag.Name, fewer, out matched, out node))
                    {
                        return Accept(all, fewer, out ratio);
                    }
                }

                keep = keep.Take(keep.Count - 1).ToList();
            }
        }

        private static bool Accept(List<SelectorAttribute> all, List<SelectorAttribute> kept, out double ratio)
        {
            ratio = all.Count == 0 ? 1 : (double)kept.Count / all.Count;
            return all.Count == 0 || kept.Count > 0;
        }

        private static bool TryFind(UiNode desktop, List<SelectorTag> prefix, string name, List<SelectorAttribute> attributes, out SelectorTag tag, out UiNode node)
        {
            tag = new SelectorTag(name, attributes.Select(a => a.Clone()));
            var selector = Selector.FromTags(prefix.Select(t => t.Clone()).Concat(new[] { tag }));
            try
            {
                node = desktop.FromSelector(selector.ToString());
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                node = null;
            }

            return node != null;
        }
    }
}
