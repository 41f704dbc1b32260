using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Services.Js;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Walks the extracted elements outward, from the last one in page order: through the siblings
    /// before the current element (in sibling mode), then to its parent, and on from there until
    /// the top of the page.
    /// </summary>
    internal class DOMUiNodeVisitor
    {
        private readonly Dictionary<string, WebElementData> _byId;
        private readonly Dictionary<string, List<WebElementData>> _childrenByParentId;
        private WebElementData _next;

        public DOMUiNodeVisitor(IEnumerable<WebElementData> elements)
        {
            var all = elements?.Where(e => e?.ElementExtractionId != null).ToList() ?? new List<WebElementData>();
            _byId = all.GroupBy(e => e.ElementExtractionId).ToDictionary(g => g.Key, g => g.First());
            _childrenByParentId = all.Where(e => e.ParentElementExtractionId != null)
                .GroupBy(e => e.ParentElementExtractionId)
                .ToDictionary(g => g.Key, g => g.ToList());
            _next = all.LastOrDefault();
        }

        /// <summary>The element last returned by <see cref="GetNext"/>.</summary>
        public WebElementData Current { get; private set; }

        public bool HasNext(DOMUiNodeVisitorMode mode) => _next != null;

        public WebElementData GetNext(DOMUiNodeVisitorMode mode)
        {
            Current = _next;
            _next = Current == null ? null : Advance(Current, mode);
            return Current;
        }

        /// <summary>The parent of the element last returned; null at the top.</summary>
        public WebElementData GetParentNode(DOMUiNodeVisitorMode mode) => GetParent(Current);

        private WebElementData Advance(WebElementData element, DOMUiNodeVisitorMode mode)
        {
            if (mode == DOMUiNodeVisitorMode.SiblingAndParent && element.ParentElementExtractionId != null
                && _childrenByParentId.TryGetValue(element.ParentElementExtractionId, out var siblings))
            {
                var index = siblings.IndexOf(element);
                if (index > 0)
                {
                    return siblings[index - 1];
                }
            }

            return GetParent(element);
        }

        private WebElementData GetParent(WebElementData element) =>
            element?.ParentElementExtractionId != null && _byId.TryGetValue(element.ParentElementExtractionId, out var parent)
                ? parent
                : null;
    }
}
