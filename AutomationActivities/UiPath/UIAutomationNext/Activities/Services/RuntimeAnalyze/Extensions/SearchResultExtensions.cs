/*
 * Turns anchor search results into DTOs for runtime analysis and writes matched regions back onto
 * targets. ToSearchResultDto buckets step matches by target and orders them by the target's own
 * target-and-anchors list. ToTargetSearchResultDtoAsync works from all matches instead and
 * resolves each match's selector through the async driver service. UpdateTargetDesignPosition
 * copies each non-empty matched region into that target's design-time rectangle.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Extensions;

internal static class SearchResultExtensions
{
    public static SearchResultDto? ToSearchResultDto([NotNull] this ISearchResult searchResult, ITarget target)
    {
        // The parameter is marked NotNull, but a null result still yields null here.
        if(searchResult == null)
        {
            return null;
        }

        // Builds a lookup from target to its matches. A target or anchor with no entry gets null
        // Matches, not an empty list.
        var resultsForTarget = searchResult.SearchStepMatches
            .GroupBy(m => m.Target)
            .ToDictionary(kv => kv.Key, kv => kv.ToList());

        var arrResult = target.GetTargetAndAnchors()
            .Select(t =>
            {
                resultsForTarget.TryGetValue(t, out var matches);

                return new SearchResultDto
                {
                    Target = (t as global::UiPath.UIAutomationNext.Activities.Target)?.ToTargetDto(),
                    Matches = matches?.Select(m => new TargetSearchResultDto()
                    {
                        Score = m.Score,
                        Priority = m.ElementMatch.Priority,
                        Region = m.Region.ToRectangleDto(),
                        SearchStep = m.SearchStep
                    }).ToList(),
                };
            }).ToList();
        
        if (arrResult.Count == 0)
        {
            return null;
        }

        // The order follows GetTargetAndAnchors, so the first entry is the main target. For
        // example, [T, A1, A2] gives T's DTO with Anchors [A1, A2].
        var result = arrResult[0];
        result.Anchors = arrResult.Skip(1).ToList();
        result.IsTargetFoundButNotVisible = searchResult.IsTargetFoundButNotVisible;
        return result;
    }

    public static void UpdateTargetDesignPosition(this ISearchResult searchResult)
    {
        searchResult.GetMatchedTargetAndAnchors().ForEach(t =>
        {
            // Null entries and empty regions are skipped, so an existing design rectangle survives
            // a match without a usable region.
            if(t?.Target != null && t.ElementMatch is { Region: { IsEmpty:false } region })
            {
                t.Target.DesignTimeRectangle = region;
            }
        });
    }

    public static async Task<SearchResultDto?> ToTargetSearchResultDtoAsync([NotNull] this ISearchResult searchResult, IDriverAsyncService driverAsyncService)
    {
        // Using searchResult?. sends a null result down the null-return path.
        IReadOnlyCollection<TargetElementMatches<ITarget, TargetSearchSteps>>? matches = searchResult?.AllMatches;
        if (matches is null || !matches.Any(m => m.Target is not null))
        {
            return null;
        }

        // Groups matches by inner target and fetches every selector concurrently. Task.WhenAll
        // returns the results in group order.
        SearchResultDto[] arrResult = await Task.WhenAll(matches.Where(m => m.Target is not null)
            .GroupBy(g => g.Target!.Target).Select(async g => new SearchResultDto()
            {
                Target = g.Key as ITargetAnchorable is { } target ? target.ToTargetDto() : null,
                Matches = await Task.WhenAll(g.Select(async target => await ToTargetSelectorAsync(driverAsyncService, target.Target)))
            }));

        // Only the first target group is used; any further groups do not reach the output.
        var result = arrResult.FirstOrDefault();
        if (result is null)
        {
            return null;
        }

        // Flattens the anchors of every match and groups them by anchor target, so an anchor seen
        // in several matches becomes one DTO holding all its matches.
        SearchResultDto[] anchors = await Task.WhenAll(matches.Where(m => m.Anchors is not null).SelectMany(m => m.Anchors!)
                .Where(g => g.Target is not null)
                .GroupBy(g => g.Target!).Select(async g => new SearchResultDto()
        {
            Target = g.Key as global::UiPath.UIAutomationNext.Activities.Target is { } target ? target.ToTargetDto() : null,
            Matches = await Task.WhenAll(g.Select(async anchor => await ToTargetSelectorAsync(driverAsyncService, anchor))),
        }));

        // A fresh DTO is built here, so IsTargetFoundButNotVisible keeps its default value.
        return new SearchResultDto()
        {
            Target = result.Target,
            Matches = result.Matches,
            Anchors = anchors
        };
    }

    private static async Task<TargetSelectorSearchResultDto?> ToTargetSelectorAsync(IDriverAsyncService driverAsyncService, TargetElementMatch<ITarget, TargetSearchSteps> anchor)
    {
        return new TargetSelectorSearchResultDto
        {
            Score = anchor.ElementMatch.Score,
            Priority = anchor.ElementMatch.Priority,
            Region = anchor.ElementMatch.Region.ToRectangleDto(),
            SearchStep = anchor.SearchStep,
            Selector = await driverAsyncService.GetSelectorSafeAsync((anchor.ElementMatch as IUiNodeElementMatch)?.Node)
        };
    }
}
