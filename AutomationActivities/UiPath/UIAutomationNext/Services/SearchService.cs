using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Services;

/// <summary>
/// The advanced selector search: the selector's tags are matched one level at a time below the
/// application, each level below the matches of the one before, so that a failed search shows how
/// far the selector matched. Below the deepest matched level, the elements most like the rest of
/// the selector are the closest candidates when nothing matched. Regions are relative to the
/// application.
/// </summary>
internal class SearchService : ISearchService
{
    private readonly ISelectorService _selectorService;
    private readonly IDriverService _driverService;

    public SearchService(ISelectorService selectorService, IDriverService driverService)
    {
        _selectorService = selectorService;
        _driverService = driverService;
    }

    public Task<IAdvancedSearchResponse> GetAdvancedSelectorMatchesAsync(AdvancedSelectorSearchRequest request, TimeoutToken token) => Task.Run(() =>
    {
        if (request.WaitForReady != NWaitForReady.None)
        {
            // Waits on the parent once, before any level is searched.
            request.ParentNode.AsDriver().WaitForReady(DriverService.ToDriver(request.WaitForReady));
        }

        // Ids count from 1 within one request, in the order matches are built, so each level's Ids
        // are above those of the level before.
        var nextId = 0;
        UiNodeElementMatch ToMatch(UiNode node, int parentId, double score)
        {
            var nodeX = new UiNodeX(node);
            var region = _driverService.GetPosition(nodeX) ?? Rectangle.Empty;
            // Example: application at (100, 50) and element at (130, 80, 20, 10) give (30, 30, 20,
            // 10). An element with no position becomes (-100, -50, 0, 0), not Rectangle.Empty.
            region.Offset(-request.ApplicationLocation.X, -request.ApplicationLocation.Y);
            return new UiNodeElementMatch(nodeX, region, score) { Id = ++nextId, ParentId = parentId };
        }

        IEnumerable<UiNodeElementMatch> Similar(UiNodeElementMatch root, string selector, double accuracy, int maxResults) =>
            (root.Node.AsDriver().FindSimilarElements(UiFindScope.Descendants, selector, accuracy, maxResults)?.Nodes ?? new UiNode[0])
            .Select(n => ToMatch(n, root.Id, n.MatchSelectors(new[] { selector }, new[] { accuracy }).FirstOrDefault()));

        IEnumerable<UiNodeElementMatch> Exact(UiNodeElementMatch root, string selector) =>
            (root.Node.AsDriver().FindAll(UiFindScope.Descendants, selector)?.Nodes ?? new UiNode[0]).Select(n => ToMatch(n, root.Id, 1));

        var data = request.SelectorData;
        var tags = _selectorService.Create(data.Selector).Tags.Select(t => t.ToXml()).ToArray();
        var ancestors = new List<UiNodeElementMatch[]>();
        UiNodeElementMatch[] roots = { new UiNodeElementMatch(request.ParentNode, Rectangle.Empty) };
        // All tags but the last are matched level by level; the loop stops at the first level with
        // no match. Example: four tags with the third failing leave two levels, and rest is tags
        // three and four joined.
        while (ancestors.Count < tags.Length - 1 && roots.SelectMany(root => Exact(root, tags[ancestors.Count])).ToArray() is { Length: > 0 } level)
        {
            token.ThrowIfCancellationRequested();
            ancestors.Add(level);
            roots = level;
        }

        var rest = string.Concat(tags.Skip(ancestors.Count));
        var maxResults = (data as FuzzySelectorData)?.MaxResults ?? 0;
        var matches = new UiNodeElementMatch[0];
        // The leaf is searched only when every ancestor level matched. A one-tag selector skips
        // the loop and searches the whole selector under the parent.
        if (ancestors.Count == tags.Length - 1)
        {
            matches = roots.SelectMany(root => data is IFuzzySelectorData fuzzy ? Similar(root, rest, fuzzy.Accuracy, maxResults) : Exact(root, rest))
                .Where(m => request.Visibility == NElementVisibility.None || _driverService.IsVisible(m.Node))
                .Take(data is PartialSelectorData { FindAll: false } ? 1 : int.MaxValue).ToArray();
        }

        token.ThrowIfCancellationRequested();
        // Closest candidates are looked for only when nothing matched, at accuracy 0, below the
        // deepest matched level.
        var closest = matches.Length == 0 ? roots.SelectMany(root => Similar(root, rest, 0, maxResults)).ToArray() : new UiNodeElementMatch[0];
        request.Logger?.Log($"{request.FriendlyName}: {ancestors.Count} of {tags.Length - 1} ancestor tags matched, {matches.Length} matches, {closest.Length} closest candidates.");
        // ClosestAncestorMatches is empty when there are no closest candidates, else the same
        // levels as AncestorMatches.
        return (IAdvancedSearchResponse)new AdvancedSearchResponse
        {
            Matches = matches,
            AncestorMatches = ancestors.ToArray<IElementMatch[]>(),
            ClosestMatches = closest,
            ClosestAncestorMatches = closest.Length == 0 ? new IElementMatch[0][] : ancestors.ToArray<IElementMatch[]>(),
        };
    }, token.CancellationToken);

    /// <summary>
    /// Whether the driver sees the element on screen, wholly or in part.
    /// </summary>
    public bool IsVisible(IUiNodeX node) => _driverService.IsVisible(node);

    private class AdvancedSearchResponse : IAdvancedSearchResponse
    {
        public IElementMatch[] Matches { get; init; }

        public IElementMatch[][] AncestorMatches { get; init; }

        public IElementMatch[] ClosestMatches { get; init; }

        public IElementMatch[][] ClosestAncestorMatches { get; init; }
    }
}
