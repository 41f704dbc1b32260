using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;

namespace UiPath.UIAutomationNext.Models
{
    /// <summary>
    /// Gathers what each search step found for a target and its anchors, and puts them together:
    /// a candidate is a match of the target with, for each anchor, a match where the anchor lies
    /// from it as it lies from the indicated target.
    /// </summary>
    internal class TargetMatchesContainer
    {
        private readonly ITarget[] _targets;
        private readonly List<ITargetStepSearchResult> _stepResults = new List<ITargetStepSearchResult>();
        private readonly int _anchorTolerance;

        public TargetMatchesContainer(ITarget target, IEnumerable<ITarget> anchors)
            : this(target, anchors, 0)
        {
        }

        /// <summary>
        /// An anchor match counts where it lies from a target match when its region, grown by
        /// anchorTolerance pixels on each side, holds the expected point.
        /// </summary>
        public TargetMatchesContainer(ITarget target, IEnumerable<ITarget> anchors, int anchorTolerance)
        {
            _targets = new[] { target }.Concat(anchors ?? Enumerable.Empty<ITarget>()).ToArray();
            _anchorTolerance = anchorTolerance;
        }

        public void Add(ITargetStepSearchResult stepResult)
        {
            if (stepResult != null)
            {
                _stepResults.Add(stepResult);
            }
        }

        /// <summary>
        /// The candidates of every combination of steps, each anchor where it lay from the target
        /// when both were indicated.
        /// </summary>
        public IEnumerable<TargetElementMatches<ITarget, TargetSearchSteps>> GetAllMatches()
        {
            var targetCenter = Center(_targets[0].DesignTimeRectangle);
            var anchorOffsets = _targets.Skip(1)
                .Select(a => _targets[0].DesignTimeRectangle.IsEmpty || a.DesignTimeRectangle.IsEmpty
                    ? (Size?)null
                    : new Size(Center(a.DesignTimeRectangle).X - targetCenter.X, Center(a.DesignTimeRectangle).Y - targetCenter.Y))
                .ToArray();
            return GetKeys().SelectMany(key => GetCandidates(key, anchorOffsets, _anchorTolerance));
        }

        /// <summary>
        /// The candidate with the highest score of its target and anchors together; null when none.
        /// </summary>
        public TargetElementMatches<ITarget, TargetSearchSteps> GetBestMatch()
        {
            return GetAllMatches()
                .OrderByDescending(c => c.Target.Score + c.Anchors.Sum(a => a.Score))
                .FirstOrDefault();
        }

        /// <summary>
        /// Every match that was added, one for each match of each step result.
        /// </summary>
        public IEnumerable<TargetElementMatch<ITarget, TargetSearchSteps>> GetMatches()
        {
            return _stepResults.SelectMany(r => r.Matches.Select(m => ToTargetElementMatch(r, m)));
        }

        public IEnumerable<TargetElementMatch<ITarget, TargetSearchSteps>> GetMatches(ITarget target, TargetSearchSteps step)
        {
            return GetMatches().Where(m => m.Target == target && m.SearchStep == step);
        }

        public Task AddRange(IEnumerable<ITargetStepSearchResult> stepResults, CancellationToken token)
        {
            _stepResults.AddRange(stepResults.Where(r => r != null));
            return Task.CompletedTask;
        }

        /// <summary>
        /// One key match for each way to search: one searched step for the target and for each
        /// anchor. It hits when its only candidate is at the target's area; null on cancellation.
        /// </summary>
        public Task<IEnumerable<TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>>> GetKeyMatchByTargetArea(Rectangle targetArea, CancellationToken token)
        {
            var keyMatches = new List<TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>>();
            foreach (var key in GetKeys())
            {
                if (token.IsCancellationRequested)
                {
                    return Task.FromResult<IEnumerable<TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>>>(null);
                }

                var candidates = GetCandidates(key, targetArea, _anchorTolerance);
                keyMatches.Add(new TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>
                {
                    Key = new TargetSearchStepKey<TargetSearchSteps>(key.Select(r => r.Step)),
                    Status = GetStatus(candidates, targetArea),
                    Matches = candidates,
                });
            }

            return Task.FromResult<IEnumerable<TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>>>(keyMatches);
        }

        /// <summary>
        /// Every combination of one step result per target and anchor, in their order.
        /// </summary>
        private IEnumerable<ITargetStepSearchResult[]> GetKeys()
        {
            IEnumerable<ITargetStepSearchResult[]> keys = new[] { new ITargetStepSearchResult[0] };
            foreach (var target in _targets)
            {
                var results = _stepResults.Where(r => r.Target == target).ToArray();
                keys = keys.SelectMany(k => results.Select(r => k.Concat(new[] { r }).ToArray())).ToArray();
            }

            return keys;
        }

        private static TargetElementMatches<ITarget, TargetSearchSteps>[] GetCandidates(ITargetStepSearchResult[] key, Rectangle targetArea, int anchorTolerance)
        {
            var targetCenter = Center(targetArea);
            // Where each anchor lies from the indicated target: taken from its match nearest to it.
            var anchorOffsets = key.Skip(1)
                .Select(a => a.Matches.Select(m => Center(m.Region)).OrderBy(c => Distance(c, targetCenter)).Cast<Point?>().FirstOrDefault())
                .Select(c => c.HasValue ? new Size(c.Value.X - targetCenter.X, c.Value.Y - targetCenter.Y) : (Size?)null)
                .ToArray();
            return GetCandidates(key, anchorOffsets, anchorTolerance);
        }

        private static TargetElementMatches<ITarget, TargetSearchSteps>[] GetCandidates(ITargetStepSearchResult[] key, Size?[] anchorOffsets, int anchorTolerance)
        {
            var candidates = new List<TargetElementMatches<ITarget, TargetSearchSteps>>();
            foreach (var targetMatch in key[0].Matches)
            {
                var anchors = new List<TargetElementMatch<ITarget, TargetSearchSteps>>();
                for (var i = 0; i < anchorOffsets.Length && anchors.Count == i; i++)
                {
                    var expected = Center(targetMatch.Region) + anchorOffsets[i];
                    var anchorMatch = anchorOffsets[i].HasValue ? key[i + 1].Matches.FirstOrDefault(m => Rectangle.Inflate(m.Region, anchorTolerance, anchorTolerance).Contains(expected.Value)) : null;
                    if (anchorMatch != null)
                    {
                        anchors.Add(ToTargetElementMatch(key[i + 1], anchorMatch));
                    }
                }

                if (anchors.Count == anchorOffsets.Length)
                {
                    candidates.Add(new TargetElementMatches<ITarget, TargetSearchSteps> { Target = ToTargetElementMatch(key[0], targetMatch), Anchors = anchors });
                }
            }

            return candidates.ToArray();
        }

        private static KeyMatchStatus GetStatus(IReadOnlyList<TargetElementMatches<ITarget, TargetSearchSteps>> candidates, Rectangle targetArea)
        {
            if (candidates.Count > 1)
            {
                return KeyMatchStatus.Duplicates;
            }

            return candidates.Count == 1 && candidates[0].Target.Region.Contains(Center(targetArea))
                ? KeyMatchStatus.TargetHit
                : KeyMatchStatus.NoMatches;
        }

        private static TargetElementMatch<ITarget, TargetSearchSteps> ToTargetElementMatch(ITargetStepSearchResult stepResult, IElementMatch match)
        {
            return new TargetElementMatch<ITarget, TargetSearchSteps> { Target = stepResult.Target, SearchStep = stepResult.Step, ElementMatch = match };
        }

        private static Point Center(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        private static double Distance(Point a, Point b) => System.Math.Sqrt(System.Math.Pow(a.X - b.X, 2) + System.Math.Pow(a.Y - b.Y, 2));
    }
}
