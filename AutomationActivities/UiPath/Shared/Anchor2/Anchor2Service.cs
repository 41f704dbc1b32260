using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Anchor2
{
    /// <summary>
    /// Pairs each region found for the target with, for every anchor, the found region whose
    /// relation to it is most like the recorded relation of target and anchor: the same side
    /// when the recorded one had a side, an angle within the allowed deviation and a distance
    /// within the allowed scale. A target region for which some anchor has no such region is
    /// dropped; the layouts come best first.
    /// </summary>
    public class Anchor2Service : IAnchor2Service
    {
        public IEnumerable<Anchor2Match> GetMatches(Anchor2Container container)
        {
            if (container?.Target is null)
            {
                return Enumerable.Empty<Anchor2Match>();
            }

            var anchors = container.Anchors ?? new List<IAnchorInfo>();
            var relationThresholds = container.RelationThresholdProvider ?? DefaultThresholdProvider.Instance;
            var designOptions = new RelationOptions
            {
                IsResponsiveEnabled = container.IsResponsiveEnabled,
                Provider = container.DesignTimeRelationThresholdProvider ?? relationThresholds
            };
            var runtimeOptions = new RelationOptions
            {
                IsResponsiveEnabled = container.IsResponsiveEnabled,
                Provider = relationThresholds
            };
            var similarity = container.SimilarityThresholdProvider ?? relationThresholds;

            var scale = container.Version == Anchor2Version.Version20 && container.DesignTimeScaleFactor > 0
                ? container.RuntimeScaleFactor / container.DesignTimeScaleFactor
                : 1;
            var designTarget = Scale(container.Target.DesignTimeRegion, scale);
            var designRelations = anchors
                .Select(a => ElementRelationData.Create(designOptions, designTarget, Scale(a.DesignTimeRegion, scale)))
                .ToArray();

            var matches = new List<Anchor2Match>();
            foreach (var target in container.Target.Matches)
            {
                var anchorAreas = new List<Area>();
                var totalScore = 0.0;
                for (var i = 0; i < anchors.Count; i++)
                {
                    var best = anchors[i].Matches
                        .Select(a => (Area: a, Score: GetLikeness(designRelations[i], ElementRelationData.Create(runtimeOptions, target.Region, a.Region), similarity)))
                        .Where(a => a.Score >= 0)
                        .OrderByDescending(a => a.Score)
                        .FirstOrDefault();
                    if (best.Area is null)
                    {
                        break;
                    }

                    anchorAreas.Add(best.Area);
                    totalScore += best.Score;
                }

                if (anchorAreas.Count == anchors.Count)
                {
                    matches.Add(new Anchor2Match(target, anchorAreas, anchors.Count == 0 ? 1 : totalScore / anchors.Count));
                }
            }

            return matches
                .OrderByDescending(m => m.RelationScore)
                .ThenByDescending(m => m.Target.ContentScore + m.ContentTotalScore)
                .ToList();
        }

        public Task<IEnumerable<Anchor2Match>> GetMatchesAsync(Anchor2Container container, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return Task.FromResult(GetMatches(container));
        }

        /// <summary>
        /// From 0 to 1 how like the recorded relation the found one is, or -1 when it breaks the
        /// recorded side, turns too far or moves too far away.
        /// </summary>
        private static double GetLikeness(ElementRelationData recorded, ElementRelationData found, DefaultThresholdProvider thresholds)
        {
            if (recorded.AlignmentType != RelationAlignmentType.Undefined && found.AlignmentType != recorded.AlignmentType)
            {
                return -1;
            }

            var angleDeviation = Math.Abs(recorded.Angle - found.Angle);
            angleDeviation = Math.Min(angleDeviation, 360 - angleDeviation);
            if (angleDeviation > thresholds.AngleMaxDeviation)
            {
                return -1;
            }

            // A recorded gap of a few pixels may still grow by the alignment threshold.
            var maxDistance = Math.Max(recorded.Distance * thresholds.DistanceMaxScaleFactor, recorded.Distance + thresholds.AlignmentThreshold);
            if (found.Distance > maxDistance)
            {
                return -1;
            }

            var angleLikeness = thresholds.AngleMaxDeviation > 0 ? 1 - angleDeviation / thresholds.AngleMaxDeviation : 1;
            var distanceLikeness = maxDistance > 0 ? 1 - Math.Abs(found.Distance - recorded.Distance) / maxDistance : 1;
            return (angleLikeness + distanceLikeness) / 2;
        }

        private static Rectangle Scale(Rectangle region, double scale) => scale == 1
            ? region
            : new Rectangle((int)Math.Round(region.X * scale), (int)Math.Round(region.Y * scale),
                (int)Math.Round(region.Width * scale), (int)Math.Round(region.Height * scale));
    }
}
