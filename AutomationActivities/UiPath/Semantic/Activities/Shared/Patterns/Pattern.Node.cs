/*
 * Holds a tree of matches between pattern data and DOM elements, each node tagged with a loop
 * suffix made of bracketed segments. Validate re-checks each node against its pattern data and
 * prunes failing child groups in place. Score sums depth offsets over the tree, and the id lookups
 * read an index built from the suffixes. Both the score and the index are cached on first use and
 * never reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class PatternMatch
    {
        /// <summary>
        /// Depth of this match; scoring measures each descendant's depth from the root's.
        /// </summary>
        private readonly int _level;
        private IDictionary<string, Dictionary<string, List<PatternDomElement>>> _nodesByLoopId;
        private int? _score;
        public string LoopSuffix { get; set; } = string.Empty;

        internal PatternMatch(PatternDomElement webElementData, PatternData pattern, int level)
        {
            PatternNode = webElementData;
            PatternData = pattern;
            ChildrenMatch = new List<PatternMatch>();
            _level = level;
        }

        public Pattern Pattern { get; set; }

        public PatternDomElement PatternNode { get; }

        public PatternData PatternData { get; }

        public IList<PatternMatch> ChildrenMatch { get; private set; }

        private IDictionary<string, Dictionary<string, List<PatternDomElement>>> NodesByLoopId =>
            _nodesByLoopId ??= SetNodesByLoopId(this, new Dictionary<string, Dictionary<string, List<PatternDomElement>>>());

        /// <summary>
        /// Deep-copies the child tree with the same node, data and level; LoopSuffix, Pattern and
        /// both caches start fresh.
        /// </summary>
        public PatternMatch Clone()
        {
            return new PatternMatch(PatternNode, PatternData, _level)
            {
                ChildrenMatch = ChildrenMatch.Select(c => c.Clone()).ToList()
            };
        }

        /// <summary>
        /// Copies LoopSuffix, drops trailing children beyond other's count, then recurses into
        /// paired children; it never adds children.
        /// </summary>
        public void Restore(PatternMatch other)
        {
            LoopSuffix = other.LoopSuffix;
            while (ChildrenMatch.Count > other.ChildrenMatch.Count)
            {
                ChildrenMatch.RemoveAt(ChildrenMatch.Count - 1);
            }

            foreach (var (child, otherChild) in ChildrenMatch.Zip(other.ChildrenMatch, (a, b) => (a, b)))
            {
                child.Restore(otherChild);
            }
        }

        public bool Validate(IAttributeComparer comparer)
        {
            return ValidateInternal(this, comparer);
        }

        public IList<IReadOnlyDictionary<string, List<PatternDomElement>>> GetLoopNodesFor(string nodeId)
        {
            return NodesByLoopId.Where(kv => kv.Value.ContainsKey(nodeId)).Select(kv => kv.Value).ToList<IReadOnlyDictionary<string, List<PatternDomElement>>>();
        }

        public IEnumerable<PatternDomElement> GetNodesWithId(string nodeId)
        {
            // A node is indexed under every prefix of its suffix, so one with suffix [0] is
            // yielded twice, from [0] and from the empty key.
            return NodesByLoopId.Where(kv => kv.Value.ContainsKey(nodeId)).SelectMany(kv => kv.Value[nodeId]);
        }

        public override string ToString()
        {
            var str = new System.Text.StringBuilder();
            str.AppendLine(PatternNode.ToString());
            foreach (var child in ChildrenMatch)
            {
                str.Append(' ');
                str.AppendLine(child.ToString());
            }

            return str.ToString();
        }

        private static bool ValidateInternal(PatternMatch match, IAttributeComparer comparer)
        {
            if (!match.PatternData.Match(match.PatternNode, comparer))
            {
                return false;
            }

            if (match.ChildrenMatch.Count == 0)
            {
                return true;
            }

            // Children sharing a suffix stand or fall together: one failing child drops its whole
            // group.
            var groups = match.ChildrenMatch.GroupBy(c => c.LoopSuffix);

            var validChildren = new List<PatternMatch>();

            foreach (var group in groups)
            {
                if (group.All(c => ValidateInternal(c, comparer)))
                {
                    validChildren.AddRange(group);
                }
            }

            // Replaces the list, so Validate edits the tree it checks; a node whose children all
            // fail is itself invalid.
            match.ChildrenMatch = validChildren;
            return match.ChildrenMatch.Count > 0;
        }

        public int Score()
        {
            // Example: root level 2, child level 3, grandchild level 5 gives 0 + 1 + 3 = 4.
            return _score ??= ScoreInternal(_level);
        }

        private int ScoreInternal(int baseScore)
        {
            return _level - baseScore + ChildrenMatch.Sum(child => child.ScoreInternal(baseScore));
        }

        private static IDictionary<string, Dictionary<string, List<PatternDomElement>>> SetNodesByLoopId(
            PatternMatch match, IDictionary<string, Dictionary<string, List<PatternDomElement>>> result)
        {
            var id = match.PatternData.Context?.Id;
            if (id is not null)
            {
                // For suffix [0][1], end goes 6, 3, 0, indexing the node under [0][1], [0] and the
                // empty key.
                var end = match.LoopSuffix.Length;
                do
                {
                    var loopSuffix = match.LoopSuffix.Substring(0, end);
                    result.GetOrAddValue(loopSuffix, () => new()).GetOrAddValue(id, () => new()).Add(match.PatternNode);
                    if (end == 0)
                        break;
                    // Starting at end - 2 skips the ']' closing the current prefix; a -1 result
                    // sets end to 0, so the loop exits through the break.
                    end = match.LoopSuffix.LastIndexOf(']', end - 2) + 1;
                }
                while (end >= 0);
            }

            foreach (var child in match.ChildrenMatch)
            {
                SetNodesByLoopId(child, result);
            }

            return result;
        }
    }
}
