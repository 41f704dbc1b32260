/*
 * When an activity fails because its target matched several UI nodes, this strategy proposes those
 * nodes as alternative targets. DoAnalyzeAsync keeps only the node-based matches from the original
 * search result and merges duplicates. It ranks them by combined target-plus-anchor score and
 * checks the best against a threshold that grows with its anchor count. It then returns one
 * detection per match tied for the top score, and only the first detection carries the serialized
 * match list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using UiPath.Shared.Anchor2.ElementMatches;

using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Activities.Helpers;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets.Base;

using FindAlternativeMultipleNodesMatchTargetStrategyConfig = UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies.FindAlternativeMultipleNodesMatchTargetStrategyConfig;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis.AlternativeTargets
{

    [Guid("B3CC6F0A-88D6-4FC8-821A-DFDAC89DB5E1")]
    internal class FindAlternativeMultipleNodesMatchTargetStrategy : FindAlternativeTarget<FindAlternativeMultipleNodesMatchTargetStrategyConfig>
    {

        /// <summary>
        /// Two matches are equal when their regions are equal and their score and priority differ
        /// by less than double.Epsilon, which is effectively exact equality. Hashing on Region
        /// alone keeps every pair of equal items in the same bucket.
        /// </summary>
        static readonly IEqualityComparer<IElementMatch> s_elementMatchComparer = Helpers.EqualityComparer<IElementMatch>.Create((x, y) =>
        {
            return x.Region.Equals(y.Region) && Math.Abs(x.Score - y.Score) < double.Epsilon && Math.Abs(x.Priority - y.Priority) < double.Epsilon;
        }, x => x.Region.GetHashCode());

        public FindAlternativeMultipleNodesMatchTargetStrategy(
            IDriverAsyncService driverService, 
            ISelectionSessionData selectionSessionData,
            ISelectorService selectorService,
            IRuntimeAnalyzerConfigService configService,
            ITaggedLoggerFactory loggerFactory) : base(driverService, selectionSessionData, selectorService, configService, loggerFactory.Create<FindAlternativeMultipleNodesMatchTargetStrategy>())
        {
        }

        protected override async Task<AnalysisInformation?> DoAnalyzeAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
        {
            // A target that was already recovered is not analyzed again, and null means this
            // strategy produces no result.
            if (runtimeContext.TargetInfo?.RecoveredTargetNode != null)
            {
                Logger.Debug?.Write("Skipping analysis for recovered target");
                return null;
            }

            // Only ambiguous-node failures qualify; any other exception, or none, yields null.
            if (runtimeContext.ActivityException is not NodeAmbiguousException)
            {
                Logger.Debug?.Write("Skipping analysis for non-ambiguous node exception");
                return null;
            }

            Logger.Debug?.Write("Found multiple nodes match");

            var originalSearchResult = runtimeContext.TargetInfo.OriginalSearchResult;
            // Keeps only matches whose target and every anchor are UI-node matches, because the
            // detections below cast ElementMatch to IUiNodeElementMatch. Entries with the same
            // target element are merged, and the anchors of all merged entries are pooled and
            // deduplicated with the same comparer. When the group's first entry has no anchors,
            // the merged match has none.
            var tMatches = originalSearchResult?.AllMatches?
                .Where(t => 
                    t.Target is { Target: not null } and { ElementMatch: IUiNodeElementMatch} &&
                    (t.Anchors == null || t.Anchors.All(a => a is { Target: not null } and { ElementMatch: IUiNodeElementMatch })))
                .ToList()
                .GroupBy(m => m.Target.ElementMatch, s_elementMatchComparer)
                .Select(tGroup => new TargetElementMatches<ITarget, TargetSearchSteps>
                {
                    Target = tGroup.First().Target,
                    Anchors = tGroup.First().Anchors == null
                        ? null
                        : tGroup
                            .SelectMany(st => st.Anchors)
                            .GroupBy(a => a.ElementMatch, s_elementMatchComparer)
                            .Select(aGroup => aGroup.First())
                            .ToList()
                });

            // Highest combined score first, capped at Config.MaxNoOfResults entries.
            var matches = tMatches?.OrderByDescending(ComputeTargetsScore).Take(Config.MaxNoOfResults).ToList();
            if (matches?.Any() != true)
            {
                Logger.Debug?.Write("No multiple nodes match found");
                return null;
            }

            // The DTO is built from the capped, ranked list before the threshold check below.
            var searchResultDto = await new SearchResult { AllMatches = matches.ToList() }.ToTargetSearchResultDtoAsync(DriverAsyncService);

            var maxMatch = matches.First();
            var firstMatchScore = ComputeTargetsScore(maxMatch);

            // The minimum scales with anchor count. With DriverMinScore 0.8 and two anchors, the
            // best summed score must reach 0.8 × 3 = 2.4.
            var driverMinScore = Config.DriverMinScore * (1 + (maxMatch.Anchors?.Count ?? 0));
            if (firstMatchScore < driverMinScore)
            {
                Logger.Debug?.Write($"Match score ({firstMatchScore}) is lower than the driver min score ({driverMinScore})");
                return null;
            }

            // Every match whose score equals the top score becomes a detection; the tolerance is
            // double.Epsilon, so only exact ties count.
            var maxFirstMatches = matches.Where(t => Math.Abs(ComputeTargetsScore(t) - firstMatchScore) <= double.Epsilon).ToList();
            
            return new AnalysisInformation(this)
            {
                Detections = maxFirstMatches.Select(maxMatch =>
                        new TargetDetection
                        {
                            InferMethod = NewTargetInferMethod.MultipleNodesMatch,
                            NodeX = ((IUiNodeElementMatch)maxMatch.Target.ElementMatch).Node,
                            AnchorsNodes = maxMatch.Anchors?.Select(a => ((IUiNodeElementMatch)a.ElementMatch).Node).ToArray(),
                            Matches = maxMatch == maxFirstMatches.First() ? searchResultDto : null,
                            SearchResult = runtimeContext.TargetInfo?.OriginalSearchResult
                        })
                        .OfType<DetectionBase>().ToList()
            };
        }

        /// <summary>
        /// Target score plus the sum of its anchors' scores. For example, a target at 0.9 with
        /// anchors at 0.7 and 0.8 scores 2.4.
        /// </summary>
        private static double ComputeTargetsScore(TargetElementMatches<ITarget, TargetSearchSteps> match) => match.Target.Score + (match.Anchors?.Sum(a => a.Score) ?? 0);

    }
}
