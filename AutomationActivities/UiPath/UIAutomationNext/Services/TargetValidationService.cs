/*
 * Checks which combinations of search steps, across a target and its anchors, hit the target, find
 * duplicates or find nothing in a cached application. ValidateAsync merges the steps' cache needs
 * and fills a fresh SearchCache. It runs every valid step in parallel through GetMatches and lets
 * a TargetMatchesContainer judge the combinations against the expected target area. GetValidations
 * then rates each single step. A missing cache, cancellation or an exception yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.Target;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services
{
    internal class TargetValidationService : TargetServiceBase, ITargetValidationService
    {
        public TargetValidationService(
            ISelectorService selectorService,
            IDriverService driverService,
            IOcrService ocrService,
            ISearchService searchService,
            IImageService imageService) : base(selectorService, driverService, ocrService, searchService, imageService)
        {
        }

        public async Task<IValidationResult> ValidateAsync(IValidationContext context, CancellationToken token)
        {
            var target = context.Target;
            var cache = context.ApplicationCache;
            if (cache == null)
            {
                return null;
            }

            try
            {
                var steps = GetAllSearchSteps(target).ToArray();
                if (!steps.Any())
                {
                    // No search steps gives an empty result, not null: empty key lists and a
                    // TotalKeyCount of zero.
                    return new ValidationResult();
                }

                // The cache needs of all steps are ORed into one set for a single UpdateCache
                // call; Aggregate has no seed, so it relies on the non-empty check above.
                var requirements = steps
                    .Select(GetRequirements)
                    .Aggregate((r1, r2) => r1 | r2);
                // A fresh cache built from the context's application and area, disposed by the
                // using declaration when the method exits.
                using var searchCache = new SearchCache
                {
                    Application = cache.Application,
                    ApplicationArea = cache.ApplicationArea,
                };
                // Filling must come before GetMatches, which hands this same cache to every step
                // search.
                await UpdateCache(searchCache, requirements, context.ReportProgressAsync, token);
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                searchCache.Application = GetAttachableWindowBySingleWindow(target, searchCache.Application);
                var itemMatches = await GetMatches(target, searchCache, token);
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                var container = new TargetMatchesContainer(target, target.GetAnchors());
                await container.AddRange(itemMatches, token);
                if (token.IsCancellationRequested)
                {
                    return null;
                }

                // Each step combination's matches are judged against the expected target area; a
                // null reply ends validation with null, as cancellation does.
                var keyMatches = (await container.GetKeyMatchByTargetArea(context.TargetArea, token))?.ToArray();
                if (keyMatches is null || token.IsCancellationRequested)
                {
                    return null;
                }

                var ignoredSteps = new HashSet<TargetSearchSteps>();
                // If native scraping was needed but produced no result, TextNative is excluded
                // when counting how many combinations were expected.
                if (requirements.HasFlag(CacheRequirements.NativeScraping) && searchCache.NativeScrapingResult == null)
                {
                    ignoredSteps.Add(TargetSearchSteps.TextNative);
                }

                var totalKeyCount = target.GetSearchStepsKeyCount(ignoredSteps);
                // TargetHit keys become ValidKeys and Duplicates keys become DuplicateKeys;
                // duplicate matches are flattened only from keys whose Matches list is not null.
                return new ValidationResult
                {
                    ValidKeys = keyMatches
                        .Where(m => m.Status == KeyMatchStatus.TargetHit)
                        .Select(m => m.Key)
                        .ToArray(),
                    DuplicateKeys = keyMatches
                        .Where(m => m.Status == KeyMatchStatus.Duplicates)
                        .Select(m => m.Key)
                        .ToArray(),
                    DuplicateMatches = keyMatches
                        .Where(m => m.Status == KeyMatchStatus.Duplicates && m.Matches != null)
                        .SelectMany(m => m.Matches)
                        .ToArray(),
                    Validations = GetValidations(target, keyMatches).ToArray(),
                    TotalKeyCount = totalKeyCount
                };
            }
            catch (Exception ex)
            {
                ex.Trace();
                return null;
            }
        }

        /// <summary>
        /// All step searches for the target and each anchor start before any is awaited; WhenAll
        /// returns their results in the order the tasks were added.
        /// </summary>
        private async Task<ITargetStepSearchResult[]> GetMatches(ITarget target, ISearchCache cache, CancellationToken token)
        {
            var tasks = new List<Task<ITargetStepSearchResult>>();
            foreach (var currentTarget in target.GetTargetAndAnchors())
            {
                tasks.AddRange(currentTarget.GetValidSearchStepsEnumerable()
                    .Select(s => GetMatchesByTargetStep(currentTarget, s, cache, cache.Application, GetTimeoutToken(s, token)))
                    .ToList());
            }

            return await Task.WhenAll(tasks);
        }

        private static TimeoutToken GetTimeoutToken(TargetSearchSteps step, CancellationToken token)
        {
            // Selector-based steps get a zero time span and every other step ten seconds; both
            // also honour the caller's token.
            return step.IsSelectorBased()
                ? new TimeoutToken(TimeSpan.Zero, token)
                : new TimeoutToken(TimeSpan.FromSeconds(10), token);
        }

        private static IEnumerable<IValidationSearchStep> GetValidations(ITarget target, TargetSearchStepKeyMatch<ITarget, TargetSearchSteps>[] keyMatches)
        {
            // Keys are read by position: Steps[i] is the step of the i-th element from
            // GetTargetAndAnchors, so this array must keep that order.
            var targets = target.GetTargetAndAnchors().AsArray();
            for (int i = 0; i < targets.Length; i++)
            {
                var currentTarget = targets[i];
                var stepEnum = currentTarget.GetValidSearchStepsEnumerable();
                foreach (var step in stepEnum)
                {
                    // Starts at NoMatches; a TargetHit key using this step wins at once, otherwise
                    // any Duplicates key sets Duplicates, so keys with Duplicates then TargetHit
                    // give TargetHit.
                    var status = ValidationStatus.NoMatches;
                    foreach (var match in keyMatches.Where(k => k.Key.Steps[i] == step))
                    {
                        if (match.Status == KeyMatchStatus.TargetHit)
                        {
                            status = ValidationStatus.TargetHit;
                            break;
                        }

                        if (match.Status == KeyMatchStatus.Duplicates)
                        {
                            status = ValidationStatus.Duplicates;
                        }
                    }

                    yield return new ValidationSearchStep(currentTarget, step, status);
                }
            }
        }
    }
}
