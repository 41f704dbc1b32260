using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    /// <summary>
    /// Finds the element of a target at runtime: every valid step of the target and of its anchors
    /// searches the application's window at once, within the request's time, and the best
    /// candidate is the target's match with its anchors where they lay from it when indicated.
    /// </summary>
    internal class TargetFindService : TargetServiceBase, ITargetFindService
    {
        private readonly IDriverAsyncService _driverAsyncService;

        public TargetFindService(
            ISelectorService selectorService,
            IDriverService driverService,
            IOcrService ocrService,
            ISearchService searchService,
            IImageService imageService,
            IDriverAsyncService driverAsyncService) : base(selectorService, driverService, ocrService, searchService, imageService)
        {
            _driverAsyncService = driverAsyncService;
        }

        /// <summary>
        /// Without anchors that confirm it, the target's own match is taken unless the request
        /// requires the anchors. Candidates that score alike at different places leave the target
        /// ambiguous: none is found, and all of them are in the result's matches.
        /// </summary>
        public async Task<ISearchResult> FindAsync(ITargetFindRequest request, CancellationToken token)
        {
            var target = request.Target;
            var application = request.ApplicationRuntimeData?.MainWindow?.NodeX ?? request.ApplicationRuntimeData?.TopParent;
            using var cache = new SearchCache
            {
                Application = application,
                ApplicationArea = application.AsDriver()?.Get(UiNodeAttribute.Position) as Rectangle? ?? Rectangle.Empty,
                Logger = request.Logger,
            };

            var steps = GetAllSearchSteps(target).ToArray();
            if (steps.Length > 0)
            {
                await UpdateCache(cache, steps.Select(GetRequirements).Aggregate((r1, r2) => r1 | r2), request.ReportProgressAsync, token);
            }

            var timeout = new TimeoutToken(request.Timeout, token);
            var stepResults = await Task.WhenAll(target.GetTargetAndAnchors()
                .SelectMany(t => t.GetValidSearchStepsEnumerable().Select(s => GetMatchesByTargetStep(t, s, cache, GetAttachableWindowBySingleWindow(target, application), timeout)))
                .ToArray());

            var container = new TargetMatchesContainer(target, target.GetAnchors());
            await container.AddRange(stepResults, token);
            var candidates = container.GetAllMatches().ToArray();
            if (candidates.Length == 0 && !request.IsAnchorSearchRequired)
            {
                var targetOnly = new TargetMatchesContainer(target, null);
                await targetOnly.AddRange(stepResults.Where(r => r.Target == target), token);
                candidates = targetOnly.GetAllMatches().ToArray();
            }

            var ranked = candidates.OrderByDescending(Score).ToArray();
            var best = ranked.Length > 0 && !ranked.Skip(1).Any(c => Score(c) == Score(ranked[0]) && c.Target.Region != ranked[0].Target.Region) ? ranked[0] : null;
            var found = ToResult(best?.Target, application);
            return new SearchResult
            {
                Target = found,
                Anchors = best?.Anchors.Select(anchor => ToResult(anchor, application)).ToArray() ?? new ISearchTargetResult[0],
                AllMatches = candidates,
                SearchStepMatches = container.GetMatches().ToArray(),
                FullSelectorMatch = found?.SearchStep == TargetSearchSteps.Selector ? found : null,
            };
        }

        private static double Score(TargetElementMatches<ITarget, TargetSearchSteps> candidate) =>
            candidate.Target.Score + candidate.Anchors.Sum(a => a.Score);

        /// <summary>
        /// A match without a node (a text or an image found) gets a copy of the application
        /// narrowed to the match's area.
        /// </summary>
        private ISearchTargetResult ToResult(TargetElementMatch<ITarget, TargetSearchSteps> match, IUiNodeX application)
        {
            return match == null ? null : new SearchTargetResult
            {
                Target = match.Target,
                SearchStep = match.SearchStep,
                ElementMatch = match.ElementMatch,
                UiNode = (match.ElementMatch as IUiNodeElementMatch)?.Node ?? _driverAsyncService.Clone(application, match.ElementMatch.Region),
            };
        }
    }
}
