/*
 * Links a target DOM node to anchor nodes, each added with a score, and yields the anchors from
 * highest score to lowest.
 */
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Semantic.Activities.Models
{
    internal record DOMRelation
    {
        private readonly List<DOMRawUiNodeElement> _anchors = new List<DOMRawUiNodeElement>();
        /// <summary>
        /// Parallel to _anchors by index; only AddAnchor writes to either list, and it writes both,
        /// so the two lists stay the same length.
        /// </summary>
        private readonly List<float> _scores = new List<float>();

        public DOMRawUiNodeElement Target { get; init; }

        public IReadOnlyCollection<DOMRawUiNodeElement> Anchors => _anchors;

        public void AddAnchor(DOMRawUiNodeElement anchor, float score)
        {
            _anchors.Add(anchor);
            _scores.Add(score);
        }

        public IEnumerable<DOMRawUiNodeElement> GetAnchorsByScore()
        {
            // Sorts indices rather than anchors so that each score stays tied to its anchor:
            // scores [0.2, 0.9, 0.5] give order [1, 2, 0]. The sort is stable, so tied scores keep
            // insertion order, and the iterator runs lazily on enumeration.
            var order = Enumerable.Range(0, _scores.Count).OrderByDescending(i => _scores[i]).ToArray();

            for (int i = 0; i < order.Length; i++)
                yield return _anchors[order[i]];
        }
    }
}
