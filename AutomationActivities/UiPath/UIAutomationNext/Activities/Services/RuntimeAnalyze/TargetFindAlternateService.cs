/*
 * Tries several fallback ways to locate a UI target and its anchors when the activity's own search
 * did not find them: semantic search in browsers, fuzzy search checked against geometry and text,
 * responsive search, a strict selector close-match search, and computer-vision search. Most paths
 * build a TargetFindRequest with a zero timeout and hand it to ITargetFindService. Matches are
 * then regrouped into a TargetMatchesContainer, whose best target/anchor combination
 * ToSearchResult turns into a SearchResult. Responsive and strict search work on deep copies.
 * Computer-vision search writes inferred CV data onto the context's own target before searching.
 */
using System.Activities;
using System.Diagnostics;
using System.Drawing;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using UiPath.UIAutomationNext.Services;
using TargetMatchesContainer = UiPath.UIAutomationNext.Models.TargetMatchesContainer;
using TargetElementMatches = UiPath.Shared.Anchor2.ElementMatches.TargetElementMatches<UiPath.UIAutomationNext.Contracts.ITarget, UiPath.UIAutomationNext.Enums.TargetSearchSteps>;
using TargetElementMatch = UiPath.Shared.Anchor2.ElementMatches.TargetElementMatch<UiPath.UIAutomationNext.Contracts.ITarget, UiPath.UIAutomationNext.Enums.TargetSearchSteps>;


namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;


internal partial class TargetFindAlternateService : ITargetFindAlternateService
{
    /// <summary>
    /// Pairs a candidate node match with the text read from its node, before any text scoring.
    /// </summary>
    private record MatchWithText(IUiNodeElementMatch Match, string Text);

    /// <summary>
    /// A candidate with the text it was scored on and a ranking score. The ranking score is either
    /// the text/driver average or 1 for a semantic hit in the text path, and the driver score in
    /// the geometric path.
    /// </summary>
    private record MatchTextWithScore(IUiNodeElementMatch Match, string Text, double Score);

    /// <summary>
    /// Tolerance passed to AreSameProportion when a candidate region is compared with the
    /// design-time rectangle of the target or anchor.
    /// </summary>
    private const double GeometricMatchThreshold = 0.3;

    /// <summary>
    /// Minimum driver score (Match.Score, not the averaged score) a text-scored candidate needs to
    /// become a local best match.
    /// </summary>
    private const double FuzzyScoreWithTextThreshold = 0.8;

    // Text similarity threshold
    private const double TextSimilarityThreshold = 0.85;

    // for strict search, we will only consider matches with score above 0.9
    private const double StrictScoreMatchThreshold = 0.9;

    // matches with score above this threshold will be considered as alternative matches
    private const double AlternativeMatchesThreshold = 0.5;

    // maximum no of alternative matches to return
    private const int MaxNoOfAlternativeMatches = 5;

    // the epsilon used for comparing scores
    private const double BestMatchEps = 0.001;


    /// <summary>
    /// Injected collaborators, assigned once in the constructor and never replaced.
    /// </summary>
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly ISelectorService _selectorService;
    private readonly ITargetFindService _targetFindService;
    private readonly ICVRuntimeService _cvRuntimeService;
    private readonly IImageService _imageService;
    private readonly ITaggedLogger _logger;
    private readonly ITextMatchingService _textMatchingService;
    private readonly IFuzzyTextAugmenter _fuzzyTextAugmenter;

    /// <summary>
    /// Stores the collaborators and creates a logger tagged with this class from the factory.
    /// </summary>
    public TargetFindAlternateService(
        IDriverAsyncService driverAsyncService,
        ISelectorService selectorService,
        ITargetFindService targetFindService,
        ICVRuntimeService cvRuntimeService,
        IImageService imageService,
        ITaggedLoggerFactory taggedLoggerFactory,
        ITextMatchingService textMatchingService,
        IFuzzyTextAugmenter fuzzyTextAugmenter
    )
    {
        _driverAsyncService = driverAsyncService;
        _selectorService = selectorService;
        _targetFindService = targetFindService;
        _cvRuntimeService = cvRuntimeService;
        _imageService = imageService;
        _logger = taggedLoggerFactory.Create<TargetFindAlternateService>();
        _textMatchingService = textMatchingService;
        _fuzzyTextAugmenter = fuzzyTextAugmenter;
    }

    /// <summary>
    /// Only runs for browser apps where the target or an anchor has some text. It first asks for
    /// one semantic element described by all texts together. Only if that finds no target and the
    /// original target has anchors does it retry with a separate semantic query per anchor. A
    /// result is returned only when it has a target.
    /// </summary>
    public async Task<ISearchResult> SemanticFind(ActivityRuntimeTargetContext context, CancellationToken token)
    {
        if (!await CanUseSemanticSearch(context))
            return null;
        var semanticResult = await GetSemanticMatchSingleTarget(context, token);
        if (semanticResult?.Target == null)
        {
            // The `{ } ta` pattern both checks for null and binds the target, so the retry is
            // skipped for targets without anchors.
            if (context.TargetInfo?.Target is { } ta && ta.GetAnchors().Any())
                semanticResult = await GetSemanticMatchTargetAndAnchors(context, token);
        }

        if (semanticResult?.Target == null)
            return null;

        // Copies the semantic element's description into the found target's Text, so later steps
        // see the text the semantic engine matched rather than the synthetic query.
        switch (semanticResult.Target.ElementMatch)
        {
            case ISemanticElementMatch semanticElementMatch:
                semanticResult.Target.Target.Text = semanticElementMatch.Element?.Description;
                break;
        }

        // When the semantic element carries its own anchor but the search returned none, one
        // anchor result is built from the first such anchor. This happens only if the result and
        // its target are the concrete SearchResult and TargetAnchorable types.
        var anchor = (semanticResult.Target.ElementMatch as ISemanticElementMatch)?.Element.GetAnchors().FirstOrDefault();
        if (anchor != null &&
            semanticResult.Anchors.IsNullOrEmpty() &&
            semanticResult is SearchResult searchResult &&
            semanticResult.Target.Target is TargetAnchorable targetAnchorable
        )
        {
            // The anchor region is shifted to be relative to the app root's top-left corner: an
            // anchor at (500, 300) under a root at (100, 50) becomes (400, 250). A missing root
            // position gives Rectangle.Empty, so the region is left unshifted.
            var rootRect = await _driverAsyncService.GetPositionAsync(context.TargetAppNode, false, true) ?? Rectangle.Empty;
            var anchorRect = anchor.Region;
            anchorRect.Offset(-rootRect.Left, -rootRect.Top);

            // The same anchorTarget instance goes into the search result and into the target's
            // Anchors list, so both refer to one object.
            var anchorTarget = new Target
            {
                Text = anchor.Description
            };
            searchResult.Anchors = new HashSet<ISearchTargetResult>
            {
                new SearchTargetResult
                {
                    // The synthesized anchor gets a fixed score of 1 and is marked as found by the
                    // semantic step.
                    ElementMatch = new ElementMatch(anchorRect, 1), SearchStep = TargetSearchSteps.SemanticSearch,
                    UiNode = anchor.UiNode, Target = anchorTarget
                }
            };
            // This replaces any anchors the found target already had with the single synthesized
            // one.
            targetAnchorable.Anchors = new List<Target>
            {
                anchorTarget
            };
        }

        return semanticResult;
    }

    /// <summary>
    /// Needs the target or at least one anchor to have the IAE fuzzy step enabled. It reuses a
    /// fuzzy result passed in, or runs a fresh fuzzy search, then combines it with the activity's
    /// step matches to choose a best combination.
    /// </summary>
    public async Task<ISearchResult> FuzzyFind(ActivityRuntimeTargetContext runtimeContext,
        ISearchResult activitySearchResult, ISearchResult fuzzySearchResult,
        CancellationToken token)
    {
        if (!CanUseFuzzySearch(runtimeContext.TargetInfo?.Target))
        {
            _logger.Debug?.Write("Could not use fuzzy search");
            return null;
        }

        // The `??=` means a fuzzy result already computed by the caller is reused, and no second
        // search is started.
        fuzzySearchResult ??= await GetFuzzyResultsAsync(runtimeContext, token);
        if (fuzzySearchResult?.Target == null)
        {
            _logger.Debug?.Write("Fuzzy search result target is null");
            return null;
        }

        // Passing false keeps every fuzzy step match, even for target/step pairs that the activity
        // result already covers.
        var result = await GetPossibleGeometricMatchAsync(fuzzySearchResult, runtimeContext.TargetAppNode, activitySearchResult,
            false, token);

        return result;
    }

    /// <summary>
    /// The target and anchors that the activity search matched keep their match; each one it did
    /// not match takes the fuzzy match whose text best fits its fuzzy text selectors (see
    /// GetFuzzyBestMatch). Null when one of them has no such match or no candidate pairs them up.
    /// </summary>
    public async Task<ISearchResult> FuzzyTextFind(ITarget target, ISearchResult result, ISearchResult fuzzySearchResult,
        Dictionary<ITarget, List<string>> targetFuzzySelectorsWithTextAttr, CancellationToken token)
    {
        // Collects the target and anchor results of the activity search that have both a target
        // and an element match. A null result yields an empty list, because its null Target entry
        // is filtered out here.
        var matched = new[] { result?.Target }.Concat(result?.Anchors ?? Array.Empty<ISearchTargetResult>())
            .Where(m => m?.Target != null && m.ElementMatch != null)
            .ToList();
        // Each target and anchor will contribute exactly one candidate to this container, either
        // its activity match or its fuzzy-text pick.
        var container = new TargetMatchesContainer(target, target.GetAnchors(), 0);
        foreach (var targetOrAnchor in target.GetTargetAndAnchors())
        {
            // Finds the activity match for this exact target or anchor. The comparison on the
            // interface type is by reference.
            var match = matched.FirstOrDefault(m => m.Target == targetOrAnchor);
            if (match != null)
            {
                // A match that carries no UI node is wrapped with the node from the search result,
                // keeping its region and score.
                var elementMatch = match.ElementMatch as IUiNodeElementMatch ??
                                   new UiNodeElementMatch(match.UiNode, match.ElementMatch.Region, match.ElementMatch.Score);
                container.Add(new TargetStepSearchResult { Target = targetOrAnchor, Step = match.SearchStep, Matches = [elementMatch] });
                continue;
            }

            // Candidates are the fuzzy step matches recorded for this same target or anchor. Only
            // those that carry a UI node can have their text read.
            var uiNodeMatches = (fuzzySearchResult?.SearchStepMatches ?? Enumerable.Empty<TargetElementMatch>())
                .Where(m => m.Target == targetOrAnchor)
                .Select(m => m.ElementMatch)
                .OfType<IUiNodeElementMatch>()
                .ToList();
            // The alternatives returned alongside the best match are not needed here.
            var (bestMatch, _) = await GetFuzzyBestMatch(targetFuzzySelectorsWithTextAttr, targetOrAnchor, uiNodeMatches, token);
            if (bestMatch == null)
            {
                _logger.Debug?.Write($"No fuzzy text match for {targetOrAnchor.Guid}");
                // A single unmatched target or anchor without a text pick abandons the whole
                // combination.
                return null;
            }

            container.Add(new TargetStepSearchResult { Target = targetOrAnchor, Step = TargetSearchSteps.FuzzyText, Matches = [bestMatch.Match] });
        }

        // Every match added above is an IUiNodeElementMatch, which ToUiNodeElementMatch passes
        // through without using the parent app, so null is passed for it.
        var bestMatches = container.GetBestMatch();
        return bestMatches != null ? ToSearchResult(bestMatches, null, container) : null;
    }

    /// <summary>
    /// Retries the search with the target switched to responsive mode. It needs application runtime
    /// data and a target that is not already responsive.
    /// </summary>
    public async Task<ISearchResult> ResponsiveFind(ActivityRuntimeTargetContext runtimeContext,
        CancellationToken token)
    {
        if (runtimeContext.ApplicationRuntimeData == null)
        {
            _logger.Debug?.Write("ResponsiveFind ::: ApplicationRuntimeData is null");
            return null;
        }

        // The pattern fails both for a missing target and for one already marked responsive, and
        // both cases return null.
        if (runtimeContext.TargetInfo?.Target is not { IsResponsive: false } responsiveTarget)
        {
            return null;
        }

        // The deep copy keeps the caller's target unchanged, so IsResponsive is set only on the
        // copy.
        var responsiveTargetCopy = responsiveTarget.DeepCopy();
        responsiveTargetCopy.IsResponsive = true;
        // The request makes one immediate attempt, with a zero timeout and without waiting for the
        // primary search.
        var request = new TargetFindRequest
        {
            Target = responsiveTargetCopy,
            Timeout = 0,
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false // no need since we are in crash analyze flow
        };

        var responsiveSearchResult = await _targetFindService.FindAsync(request, token);
        return responsiveSearchResult;
    }

    /// <summary>
    /// Re-runs each target and anchor selector directly against the app window. It keeps up to four
    /// results per item with a driver score of at least 0.9, and picks the best combination. It
    /// then rewrites the partial selectors of the matched items from the nodes actually found.
    /// </summary>
    public async Task<ISearchResult> StrictCloseMatchesFind(ActivityRuntimeTargetContext runtimeContext,
        CancellationToken token)
    {
        var targetAnchorable = runtimeContext.TargetInfo?.Target;
        if (targetAnchorable == null)
        {
            _logger.Debug?.Write("No target found");
            return null;
        }

        // Every target and anchor must have a valid selector, otherwise there is nothing to search
        // with.
        if (!targetAnchorable.GetTargetAndAnchors().All(t => t.IsValid(TargetSearchSteps.Selector)))
        {
            _logger.Debug?.Write("Could not use strict search");
            return null;
        }

        // set strict for strict search flow
        var targetAnchorableCopy = targetAnchorable.DeepCopy();
        // On the copy, the search steps of every target and anchor are reduced to the selector
        // step alone. The caller's target keeps its configured steps.
        targetAnchorableCopy.GetTargetAndAnchors().ForEach(t => t.SearchSteps = TargetSearchSteps.Selector);

        var mainUiNode = runtimeContext.TargetAppNode;
        if (mainUiNode == null)
        {
            _logger.Debug?.Write("No main window found");
            return null;
        }

        var waitForReady = targetAnchorableCopy.WaitForReady;
        var container = new TargetMatchesContainer(targetAnchorableCopy, targetAnchorableCopy.GetAnchors(), 0);
        foreach (var item in targetAnchorableCopy.GetTargetAndAnchors())
        {
            // Each target and anchor is searched from the main window with its own partial
            // selector. The cache retention is zero and dynamic matching is allowed when the
            // selector becomes invalid.
            var response = await _driverAsyncService.FindFirstAsync(mainUiNode, item.PartialSelector, waitForReady,
                enableDynamicMatchingWhenSelectorBecomeInvalid: true,
                cacheRetentionTime: 0, token);


            // Exact matches are used when the response has them; closest matches are used only
            // when Matches is null. An empty Matches array is kept as it is and then fails the
            // check below.
            var uiNodeMatches = response?.Matches ?? response?.ClosestMatches;
            if (uiNodeMatches.IsNullOrEmpty())
            {
                _logger.Debug?.Write("No matches found for target or anchor");
                // When any item has no candidates at all, the result carries only the matches
                // gathered so far and has no Target.
                return ToSearchResultAllMatchesOnly(container);
            }

            // For driver scores 0.95, 0.91 and 0.88, the first two are kept.
            var scoreFilteredMatches = uiNodeMatches.Where(m => m.Score >= StrictScoreMatchThreshold).ToList();
            _logger.Debug?.Write($"# of matches {uiNodeMatches.Length} (# of filtered matches {scoreFilteredMatches.Count})");
            var matchesFound = new List<IElementMatch>();

            // The position of each kept node is read so the container can compare regions. A node
            // without a position gets an empty rectangle.
            foreach (var match in scoreFilteredMatches.Take(MaxNoOfAlternativeMatches - 1) /*1 best + 4 alternatives = 5 */)
            {
                var rect = await _driverAsyncService.GetPositionAsync(match.Node, token) ?? Rectangle.Empty;
                matchesFound.Add(new UiNodeElementMatch(match.Node, rect, match.Score));
            }

            // An item whose candidates all scored below 0.9 is still added, with an empty match
            // list, and the container then decides whether a combination exists.
            var strictMatch = new TargetStepSearchResult
            {
                Target = item,
                Step = TargetSearchSteps.Selector,
                Matches = matchesFound
            };
            container.Add(strictMatch);
        }

        // No valid combination gives a result with AllMatches only.
        var bestMatch = container.GetBestMatch();
        if (bestMatch == null)
        {
            _logger.Debug?.Write("No best match found");
            return ToSearchResultAllMatchesOnly(container);
        }

        // ToSearchResult always builds a SearchResult, so this cast succeeds.
        var result = ToSearchResult(bestMatch, mainUiNode, container) as SearchResult;


        // The targets updated here come from the deep copy. Their partial selectors are replaced
        // by the selector of the node actually found.
        var matchedTargetAndAnchors = result!.GetMatchedTargetAndAnchors();
        foreach (var searchTargetResult in matchedTargetAndAnchors)
        {
            var partialSelector = await _driverAsyncService.GetSelectorSafeAsync(searchTargetResult.UiNode);
            // When the selector string cannot be parsed and selector stays null, the raw string is
            // stored. Otherwise it is stored as partial XML with version 1.
            _selectorService.TryCreate(partialSelector, out var selector);
            searchTargetResult.Target.PartialSelector =
                selector?.ToPartialXml(version: 1, SelectorToXmlOptions.Default) ?? partialSelector;
            _logger.Debug?.Write("New partial selector: " + searchTargetResult.Target.PartialSelector);
        }
        return result;
    }

    /// <summary>
    /// Needs a target and application runtime data. It first fills in CV data for targets and
    /// anchors that lack it, writing onto the context's target itself. It then searches with
    /// Levenshtein text matching and finally re-resolves the UI nodes of items found by computer
    /// vision.
    /// </summary>
    public async Task<ISearchResult> ComputerVisionFindAsync(
        ActivityRuntimeTargetContext runtimeContext,
        CancellationToken token)
    {
        if (runtimeContext.TargetInfo?.Target == null)
        {
            _logger.Debug?.Write("ComputerVisionFindAsync ::: Target is null");
            return null;
        }

        if (runtimeContext.ApplicationRuntimeData == null)
        {
            _logger.Debug?.Write("ComputerVisionFindAsync ::: ApplicationRuntimeData is null");
            return null;
        }

        // Returns null when no target or anchor ended up with usable CV data, so no search is run
        // at all.
        if (!await TryPopulateCvInformationAsync(runtimeContext.TargetInfo.Target))
        {
            _logger.Debug?.Write("ComputerVisionFindAsync ::: could not infer any CV data, nothing to do");
            return null;
        }

        _logger.Debug?.Write("ComputerVisionFindAsync ::: CV data inferred - START analysis");

        var request = new TargetFindRequest
        {
            Target = (ITargetAnchorable)runtimeContext.TargetInfo?.Target,
            ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            TextMatchingStrategy = TextMatchingStrategy.LevenshteinDistance
        };

        var result = await _targetFindService.FindAsync(request, token);
        // CV matches carry only a region, so the node under each region is looked up again before
        // the result is returned.
        await TryUpdateCvNodesFromPoint(runtimeContext.TargetAppNode, result);
        _logger.Debug?.Write($"ComputerVisionFindAsync ::: CV data inferred - END analysis with targetFound={result?.Target != null}");

        return result;
    }

    /// <summary>
    /// For every matched item found by the computer-vision step, it takes the node at the centre of
    /// the matched region, relative to the root node. That node replaces the item's UiNode when one
    /// is found. Any exception is traced and swallowed, so items updated before the failure keep
    /// their new nodes.
    /// </summary>
    private async Task TryUpdateCvNodesFromPoint(IUiNodeX rootNode, ISearchResult result)
    {
        if (rootNode == null || result == null)
        {
            return;
        }

        try
        {
            var strategystr = await _driverAsyncService.GetValueAsync<string>(rootNode, UiNodeAttribute.UiSystemName);
            // A root that reports the UI system name "uia" is probed with the UIA strategy; any
            // other value uses Win32.
            var strategy = strategystr == "uia" ? SelectorStrategy.UIA : SelectorStrategy.Win32;

            foreach (var match in result.GetMatchedTargetAndAnchors())
            {
                if (match.SearchStep == TargetSearchSteps.ComputerVision)
                {
                    var cvMatch = match as SearchTargetResult;
                    if (cvMatch != null)
                    {
                        // The old position is read only for logging.
                        var previousRect = await _driverAsyncService.GetPositionAsync(cvMatch.UiNode, false, true);
                        _logger.Debug?.Write("Old node position: " + previousRect);

                        var rectangle = match.ElementMatch.Region;
                        _logger.Debug?.Write("New node position: " + rectangle);
                        var point = rectangle.Center();
                        var newNode = await _driverAsyncService.FromRelativePositionAsync(rootNode, point.X, point.Y, SelectionElementPurpose.Target, strategy);

                        if (newNode != null)
                        {
                            cvMatch.UiNode = newNode;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            e.Trace(TraceEventType.Error);
        }
    }

    /// <summary>
    /// True when the target or any of its anchors has the IAE fuzzy step enabled; false for a null
    /// target.
    /// </summary>
    private static bool CanUseFuzzySearch(ITarget target)
    {
        if (target == null)
        {
            return false;
        }

        var canUse = target.GetTargetAndAnchors().Any(t => t.IsEnabled(TargetSearchSteps.IAESearch));
        return canUse;
    }

    /// <summary>
    /// Runs the target's normal find once, with approximate fuzzy matches enabled and a zero
    /// timeout. Anchor search is required only when the target actually has anchors.
    /// </summary>
    private async Task<ISearchResult> GetFuzzyResultsAsync(ActivityRuntimeTargetContext runtimeContext, CancellationToken token)
    {
        if (runtimeContext.TargetInfo?.Target == null)
        {
            _logger.Debug?.Write("GetFuzzyResultsAsync ::: Target is null");
            return null;
        }

        if (runtimeContext.ApplicationRuntimeData == null)
        {
            _logger.Debug?.Write("GetFuzzyResultsAsync ::: ApplicationRuntimeData is null");
            return null;
        }

        var request = new TargetFindRequest
        {
            Target = (ITargetAnchorable)runtimeContext.TargetInfo.Target,
            Timeout = 0,
            IsAnchorSearchRequired = runtimeContext.TargetInfo.Target.GetAnchors().Any(),
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false, // no need since we are in crash analyze flow
            FuzzyOptions = FuzzyOptions.WithApproximateMatches()
        };

        var fuzzySearchResult = await _targetFindService.FindAsync(request, token);
        return fuzzySearchResult;
    }

    /// <summary>
    /// Builds a container for the fuzzy result's target and adds the activity's step matches,
    /// grouped into one entry per target and step. It then adds the fuzzy step matches. With
    /// useMatchesFromActivitySearch set, fuzzy pairs already present in the activity result are
    /// dropped. Example: activity (T, Selector) and fuzzy (T, Selector) plus (T, IAESearch): with
    /// the flag set only (T, IAESearch) comes from the fuzzy side, and without it both do.
    /// </summary>
    private async Task<ISearchResult> GetPossibleGeometricMatchAsync(ISearchResult fuzzyResult,
        IUiNodeX parentApp,
        ISearchResult activityResult,
        bool useMatchesFromActivitySearch,
        CancellationToken token)
    {
        if (fuzzyResult.Target?.Target == null)
        {
            return null;
        }

        var target = fuzzyResult.Target.Target;
        var container = new TargetMatchesContainer(target, target.GetAnchors()!, 0);

        List<TargetStepSearchResult> strictMatches = null;
        if (activityResult?.SearchStepMatches is { } searchStepMatches)
        {
            // Grouping by target and then by step yields one TargetStepSearchResult per
            // target/step pair, holding all element matches of that pair.
            strictMatches = searchStepMatches
                .GroupBy(m => m.Target)
                .SelectMany(g => g.GroupBy(e => e.SearchStep).Select(e => e.ToList())).Select(m =>
                    new TargetStepSearchResult
                    {
                        Target = m.First().Target,
                        Step = m.First().SearchStep,
                        Matches = m.Select(e => e.ElementMatch).ToList()
                    }).ToList();
            await container.AddRange(strictMatches, token);
        }

        // Null when the flag is off or the activity result has no step matches. The filter below
        // then keeps every fuzzy match.
        Dictionary<(ITarget Target, TargetSearchSteps Step), IGrouping<(ITarget Target, TargetSearchSteps Step), TargetStepSearchResult>> strictMatchesDictionary =
            useMatchesFromActivitySearch
                ? strictMatches?.GroupBy(m => (m.Target, m.Step))
                    .ToDictionary(kv => kv.Key)
                : null;

        // `?.ContainsKey(...) != true` treats a null dictionary as "not present", so matches are
        // only excluded when a real key is found.
        List<TargetStepSearchResult> matches = fuzzyResult.SearchStepMatches?
            .Where(m => strictMatchesDictionary?.ContainsKey((m.Target, m.SearchStep)) != true)
            .GroupBy(m => m.Target)
            .SelectMany(g => g.GroupBy(e => e.SearchStep).Select(e => e.ToList())).Select(m =>
                new TargetStepSearchResult
                {
                    Target = m.First().Target,
                    Step = m.First().SearchStep,
                    Matches = m.Select(e => e.ElementMatch).ToList()
                })
            .ToList();
        if (matches != null)
        {
            // Null only when the fuzzy result has no step matches at all.
            await container.AddRange(matches, token); // for computing span without strict matches
        }

        //get best match from container
        var bestMatch = container.GetBestMatch();
        return bestMatch != null ? ToSearchResult(bestMatch, parentApp, container) : null;
    }

    /// <summary>
    /// Turns the container's chosen combination into a SearchResult. Every target and anchor result
    /// gets a UI node, and all container matches plus the per-step matches are kept for later
    /// inspection.
    /// </summary>
    private ISearchResult ToSearchResult(TargetElementMatches matches, IUiNodeX parentApp, TargetMatchesContainer container)
    {
        var searchResult = new SearchResult { Target = ToSearchTargetResult(matches.Target, parentApp) };
        searchResult.Anchors = matches.Anchors?.Select(a => ToSearchTargetResult(a, parentApp)).ToArray();
        searchResult.AllMatches = container.GetAllMatches().ToArray();
        searchResult.FullSelectorMatch = GetFullSelectorMatch(matches.Target?.Target, parentApp, container);
        searchResult.SearchStepMatches = container.GetMatches().AsArray();
        return searchResult;
    }

    /// <summary>
    /// A result without Target, so callers treat it as not found, while AllMatches still exposes
    /// whatever candidates were collected.
    /// </summary>
    private ISearchResult ToSearchResultAllMatchesOnly(TargetMatchesContainer container)
    {
        var searchResult = new SearchResult { AllMatches = container.GetAllMatches().ToArray() };
        return searchResult;
    }

    private ISearchTargetResult ToSearchTargetResult(TargetElementMatch match, IUiNodeX parentApp)
    {
        var searchTargetResult = new SearchTargetResult
        {
            Target = match.Target,
            ElementMatch = match.ElementMatch,
            SearchStep = match.SearchStep,
            UiNode = ToUiNodeElementMatch(match.ElementMatch, parentApp).Node
        };
        return searchTargetResult;
    }

    /// <summary>
    /// Node-backed matches are returned as is. A region-only match gets a node cloned from the
    /// parent app at that region, keeping the region and score.
    /// </summary>
    private IUiNodeElementMatch ToUiNodeElementMatch(IElementMatch elementMatch, IUiNodeX uiNode)
    {
        if (elementMatch is IUiNodeElementMatch match)
            return match;

        return new UiNodeElementMatch(_driverAsyncService.Clone(uiNode, elementMatch.Region), elementMatch.Region, elementMatch.Score);
    }

    /// <summary>
    /// Null unless the target has the selector step enabled and a non-blank partial selector.
    /// Otherwise it takes the first selector-step match recorded in the container for that target.
    /// </summary>
    private ISearchTargetResult GetFullSelectorMatch(ITarget anchorable, IUiNodeX parentApp, TargetMatchesContainer container)
    {
        if (anchorable == null || !anchorable.IsEnabled(TargetSearchSteps.Selector) || string.IsNullOrWhiteSpace(anchorable.PartialSelector))
            return null;

        var fullSelector = container.GetMatches(anchorable, TargetSearchSteps.Selector).Select(m => ToSearchTargetResult(m, parentApp)).FirstOrDefault();
        return fullSelector;
    }

    /// <summary>
    /// Order of preference: the first fuzzy-selector text when the IAE step is enabled and the text
    /// is non-empty, then CvText if non-empty, then NativeText, which may itself be empty or null.
    /// </summary>
    private string GetTargetText(ITarget target)
    {
        if (target.IsEnabled(TargetSearchSteps.IAESearch))
        {
            var fuzzySelectorResult = _fuzzyTextAugmenter.GetFuzzySelectorsWithText(target);
            var targetText = fuzzySelectorResult.FirstOrDefault()?.Text;
            if (!targetText.IsNullOrEmpty())
            {
                return targetText;
            }
        }

        return target.CvText.IsNullOrEmpty() ? target.NativeText : target.CvText;
    }

    #region private

    /// <summary>
    /// True only for browser apps where at least one target or anchor yields some text through
    /// GetTargetText.
    /// </summary>
    private async Task<bool> CanUseSemanticSearch(ActivityRuntimeTargetContext runtimeData)
    {
        var isBrowser = await _driverAsyncService.IsBrowserAsync(runtimeData.TargetAppNode);
        var result = isBrowser && (runtimeData.TargetInfo?.Target?.GetTargetAndAnchors()
            .Any(t => !GetTargetText(t).IsNullOrEmpty()) ?? false);
        return result;
    }

    /// <summary>
    /// Builds one anchorless semantic target whose texts are the distinct texts of the target and
    /// all anchors. For a target "Submit" with anchors "Name" and "Submit", it queries ["Submit",
    /// "Name"] with the target's element type only. Returns null when no text exists.
    /// </summary>
    private async Task<ISearchResult> GetSemanticMatchSingleTarget(ActivityRuntimeTargetContext runtimeContext,
        CancellationToken token)
    {
        if (runtimeContext.TargetInfo?.Target is not ITargetAnchorable targetAnchorable)
        {
            _logger.Debug?.Write("GetSemanticMatchSingleTarget ::: Target is null");
            return null;
        }

        if (runtimeContext.ApplicationRuntimeData == null)
        {
            _logger.Debug?.Write("GetSemanticMatchSingleTarget ::: ApplicationRuntimeData is null");
            return null;
        }

        var texts = targetAnchorable.GetTargetAndAnchors().Select(GetTargetText).Where(t => !t.IsNullOrEmpty()).Distinct()
            .ToArray();
        if (!texts.Any())
            return null;

        var semanticTarget = new TargetAnchorable
        {
            SearchSteps = TargetSearchSteps.SemanticSearch,
            SemanticElementType = targetAnchorable.ElementType.ToSemanticElementType(),
            SemanticTextArgument = InArgument<string>.FromValue(texts.ToJson()), // for UI display
            SemanticTexts = texts // for code execution
        };
        // The semantic target is its own owner. The anchor targets built in
        // GetSemanticMatchTargetAndAnchors point back to it the same way.
        semanticTarget.OwnerTarget = semanticTarget;
        var request = new TargetFindRequest
        {
            Target = semanticTarget,
            Timeout = 0,
            IsAnchorSearchRequired = false,
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false,
            FuzzyOptions = new FuzzyOptions(),
            TextMatchingStrategy = TextMatchingStrategy.SemanticSearch
        };
        return await _targetFindService.FindAsync(request, token);
    }

    /// <summary>
    /// Builds a semantic target that mirrors the original's structure: one text and element type
    /// for the target, and one anchor per original anchor with that anchor's own text and element
    /// type.
    /// </summary>
    private async Task<ISearchResult> GetSemanticMatchTargetAndAnchors(ActivityRuntimeTargetContext runtimeContext,
        CancellationToken token)
    {
        if (runtimeContext.TargetInfo?.Target is not ITargetAnchorable targetAnchorable)
        {
            _logger.Debug?.Write("GetSemanticMatchTargetAndAnchors ::: Target is null");
            return null;
        }

        if (runtimeContext.ApplicationRuntimeData == null)
        {
            _logger.Debug?.Write("GetSemanticMatchTargetAndAnchors ::: ApplicationRuntimeData is null");
            return null;
        }

        var semanticTarget = new TargetAnchorable
        {
            SearchSteps = TargetSearchSteps.SemanticSearch,
            SemanticElementType = targetAnchorable.ElementType.ToSemanticElementType(),
            SemanticTextArgument = InArgument<string>.FromValue(GetTargetText(targetAnchorable).ToJson()), // for UI display
            SemanticTexts = new[] { GetTargetText(targetAnchorable) } // for code execution
        };
        semanticTarget.OwnerTarget = semanticTarget;
        semanticTarget.Anchors = targetAnchorable.GetAnchors().Select(t => new Target
        {
            SearchSteps = TargetSearchSteps.SemanticSearch,
            SemanticElementType = t.ElementType.ToSemanticElementType(),
            SemanticTextArgument = InArgument<string>.FromValue(GetTargetText(t).ToJson()), // for UI display
            SemanticTexts = new[] { GetTargetText(t) },
            OwnerTarget = semanticTarget
        }).ToList();

        var request = new TargetFindRequest
        {
            Target = semanticTarget,
            Timeout = 0,
            IsAnchorSearchRequired = false,
            WaitPrimaryUntilTimeout = false,
            ApplicationRuntimeData = runtimeContext.ApplicationRuntimeData,
            EnableMinimizedWindows = true,
            LogSelectorClosestMatches = false,
            FuzzyOptions = new FuzzyOptions(),
            TextMatchingStrategy = TextMatchingStrategy.SemanticSearch
        };
        return await _targetFindService.FindAsync(request, token);
    }

    /// <summary>
    /// Keeps candidates whose region has the same proportions as the design-time rectangle. If the
    /// target has text-bearing fuzzy selectors, the text-based pick wins when there is one.
    /// Otherwise the best geometric candidate with a driver score of at least 0.9 is taken, unless
    /// it ties. Returns the pick, possibly null, with alternatives scoring at least 0.5.
    /// </summary>
    private async Task<(MatchTextWithScore, IList<IUiNodeElementMatch>)> GetFuzzyBestMatch(Dictionary<ITarget, List<string>> targetFuzzySelectorsWithTextAttr, ITarget unmatchedTargetOrAnchor, List<IUiNodeElementMatch> uiNodeMatches, CancellationToken token)
    {
        var geometricSimilarNodes = uiNodeMatches.Where(m =>
                m.Region.AreSameProportion(unmatchedTargetOrAnchor.DesignTimeRectangle, GeometricMatchThreshold))
            .ToList();
        List<IUiNodeElementMatch> alternativeMatches = new();
        if (targetFuzzySelectorsWithTextAttr.TryGetValue(unmatchedTargetOrAnchor, out var fuzzySelectorsWithText))
        {
            MatchTextWithScore bestMatch;
            IList<IUiNodeElementMatch> textAlternativeMatches;
            (bestMatch, textAlternativeMatches) = await GetFuzzyTextBestMatch(fuzzySelectorsWithText, geometricSimilarNodes, token);
            if (bestMatch != null)
            {
                return (bestMatch, textAlternativeMatches);
            }

            // When text gives no winner, its alternatives are kept and the geometric alternatives
            // are appended to them.
            alternativeMatches.AddRange(textAlternativeMatches);
        }

        _logger.Debug?.Write($"Geometric similar nodes count: {geometricSimilarNodes.Count}");
        // For driver scores 0.97, 0.92 and 0.6, the pick is 0.97 and the alternatives are 0.92 and
        // 0.6. If nothing reaches 0.9, the pick is null but the alternatives are still collected.
        var matches = geometricSimilarNodes
            .Where(a => a.Score >= StrictScoreMatchThreshold)
            .Select(a =>
                new MatchTextWithScore(a,
                    string.Empty,
                    a.Score)).OrderByDescending(a => a.Score).ToList();
        var geometricBestMatch = matches.FirstOrDefault();

        //if fuzzy matches contains duplicates, we discard them all
        if (geometricBestMatch != null && IsBestMatchDuplicated(matches, geometricBestMatch))
        {
            _logger.Debug?.Write(
                $"No best match because there are multiple matches with highest score {geometricBestMatch.Score}");
            // For scores 0.95 and 0.9995 against a best of 0.9999, the top two differ by less than
            // 0.001, so no winner is returned.
            return (null, alternativeMatches);
        }

        // best match is set, store the alternative matches
        alternativeMatches.AddRange(geometricSimilarNodes
            .Where(a => geometricBestMatch?.Match != a && a.Score >= AlternativeMatchesThreshold).ToList());
        _logger.Debug?.Write($"Best match with score: {geometricBestMatch?.Score}");
        return (geometricBestMatch, alternativeMatches);
    }

    /// <summary>
    /// Only candidates with a driver score of at least 0.5 are considered. Each fuzzy selector is
    /// tried in turn, and the one giving the highest accepted local score wins. A local winner
    /// needs a driver score of at least 0.8, no tie, and a final score above 0.85. Returns null and
    /// an empty list when no candidate passes the first filter.
    /// </summary>
    private async Task<(MatchTextWithScore, IList<IUiNodeElementMatch>)> GetFuzzyTextBestMatch(List<string> textAttributes, List<IUiNodeElementMatch> uiNodeMatches, CancellationToken token)
    {
        var uiNodeMatchesFiltered = uiNodeMatches.Where(m => m.Score >= AlternativeMatchesThreshold).ToList();
        _logger.Debug?.Write($"# of UiNodeMatches with score bigger than AlternativeMatchesThreshold ({AlternativeMatchesThreshold}): {uiNodeMatchesFiltered.Count}");
        MatchTextWithScore bestMatch = null;
        var targetElementAlternativeMatches = new List<IUiNodeElementMatch>();

        if (!uiNodeMatchesFiltered.Any())
        {
            return (bestMatch, targetElementAlternativeMatches);
        }

        foreach (var fuzzySelectorWithTextAttr in textAttributes)
        {
            var fuzzyProperties = _selectorService.GetFuzzyChecks(fuzzySelectorWithTextAttr);
            // A selector that cannot be parsed falls back to the CvText method and is then
            // skipped. Text can only be read here through a non-CV method.
            var getTextMethod = fuzzyProperties?.TextMethod ?? GetTextMethod.CvText;
            var targetText = fuzzyProperties?.Text ?? string.Empty;
            if (targetText.IsNullOrEmpty() || getTextMethod == GetTextMethod.CvText)
            {
                _logger.Debug?.Write("Ignoring fuzzy selector without text method: " + fuzzySelectorWithTextAttr);
                continue;
            }

            // Texts for all remaining candidate nodes are read in one call, keyed by node.
            var nodesWithText =
                await _driverAsyncService.GetTextAsync(
                    uiNodeMatchesFiltered.Select(p => p.Node),
                    getTextMethod, token);

            var matchesWithText = uiNodeMatchesFiltered.Select(m =>
                {
                    // A node missing from the returned map gets a null text and is dropped with
                    // the blank ones.
                    nodesWithText.TryGetValue(m.Node, out string matchText);
                    if (!matchText.IsNullOrWhiteSpace())
                    {
                        return new MatchWithText(m, matchText);
                    }

                    return null;
                })
                .Where(m => m != null)
                .Select(m => m)
                .ToList();
            if (!matchesWithText.Any())
            {
                _logger.Debug?.Write("No matches with text for fuzzy selector: " + fuzzySelectorWithTextAttr);
                continue;
            }

            var scores = new List<MatchTextWithScore>();
            var matchInfo = matchesWithText.Select(m => $"\"{m.Text}\" - {m.Match.Score}");
            _logger.Debug?.Write($"{matchesWithText.Count} TextMatches: {string.Join(", ", matchInfo)}");
            foreach (var m in matchesWithText)
            {
                // Each node text is compared with the selector text using both fuzzy and semantic
                // matching.
                var textMatchResult = await _textMatchingService.Match(new TextMatchRequest
                {
                    Needle = targetText,
                    Haystack = new List<string> { m.Text },
                    TextMatchMethod = TextMatchMethods.Fuzzy | TextMatchMethods.Semantic,
                    SemanticHeaders = RecoveryConstants.SemanticHeaders
                }, token);
                _logger.Debug?.Write(
                    $"'{m.Text}' is similar to '{targetText}': {textMatchResult.MatchType} ({textMatchResult.Score})");


                // Results for which IsValid is false do not contribute a score.
                if (textMatchResult.IsValid())
                {
                    if (textMatchResult is { MatchType: TextMatchType.Semantic })
                    {
                        // we found a match based on semantic search
                        scores.Clear();
                        scores.Add(new(m.Match, m.Text, 1));
                        break;
                    }

                    // Text score 0.9 with driver score 0.86 gives 0.88, above 0.85 and accepted.
                    // Text 0.8 with driver 0.9 gives exactly 0.85 and is rejected by the strict
                    // comparison below.
                    var finalScore = (textMatchResult.Score + m.Match.Score) / 2;
                    scores.Add(new(m.Match, m.Text, finalScore));
                }
            }

            var localMatches = scores.Where(m => m.Match.Score >= FuzzyScoreWithTextThreshold)
                .OrderByDescending(m => m.Score).ToList();
            var localMatch = localMatches.FirstOrDefault();
            if (localMatch == null)
            {
                if (scores.Any())
                {
                    // Each maximum is taken separately, so the two logged values may come from
                    // different candidates.
                    _logger.Debug?.Write($"Highest local match with mean text score {scores.Max(m => m.Score)} and driver score {scores.Max(m => m.Match.Score)} is < {FuzzyScoreWithTextThreshold}");
                }
            }
            else if (IsBestMatchDuplicated(localMatches, localMatch))
            {
                _logger.Debug?.Write(
                    $"No best match because there are multiple text matches with highest score {localMatch.Score}");
            }
            else
            {
                _logger.Debug?.Write($"Local best match with score mean text score {localMatch.Score}, driver score {localMatch.Match.Score} and text: {localMatch.Text}");

                if (localMatch.Score > TextSimilarityThreshold)
                {
                    // consider this best match if we don't already have a better one
                    if (bestMatch == null || localMatch.Score > bestMatch.Score)
                    {
                        bestMatch = localMatch;
                        // The alternatives list is replaced together with the best match, so it
                        // always belongs to the current winner.
                        targetElementAlternativeMatches =
                        [
                            .. scores
                                .Where(s => s.Score >= AlternativeMatchesThreshold)
                                .Select(s => s.Match)
                        ];
                    }
                }
            }
        }

        return (bestMatch, targetElementAlternativeMatches);
    }


    /// <summary>
    /// Check if there are multiple matches with equal (+/- BestMatchEps) highest score.
    /// Matches should be sorted by score in descending order before this call.
    /// </summary>
    /// <returns>True - multiple matches with highest score, False - otherwise</returns>
    private static bool IsBestMatchDuplicated(IList<MatchTextWithScore> bestMatches, MatchTextWithScore bestMatch)
    {
        // With a single entry the runner-up score defaults to 0, so that case counts as a tie only
        // for a best score below 0.001. For [0.93, 0.9295], the difference of 0.0005 is a tie.
        return Math.Abs((bestMatches.Skip(1).FirstOrDefault()?.Score ?? 0) - bestMatch.Score) < BestMatchEps;
    }

    /// <summary>
    /// Targets or anchors that already have CV enabled are left alone and count only if they carry
    /// CvText. All others have their CV step cleaned and then go through inference. The result is
    /// true if any inference succeeded or any pre-enabled item had text.
    /// </summary>
    private async Task<bool> TryPopulateCvInformationAsync(ITarget target)
    {
        var any = false;
        var anyCv = false;

        foreach (var t in target.GetTargetAndAnchors())
        {
            if (t.IsEnabled(TargetSearchSteps.ComputerVision))
            {
                anyCv = anyCv || !t.CvText.IsNullOrEmpty();
                _logger.Debug?.Write($"TryPopulateCvInformationAsync[{t.GetDebugName()}] ::: CV already enabled - nothing to do");
                continue;
            }
            t.CleanSearchStep(TargetSearchSteps.ComputerVision);

            _logger.Debug?.Write($"TryPopulateCvInformationAsync[{t.GetDebugName()}] ::: start");

            // `|=` does not short-circuit, so inference runs for every remaining item even after
            // one has succeeded.
            any |= await TryInferCVData(t);
        }

        return any || anyCv;
    }

    /// <summary>
    /// CV data recovered from the stored image takes precedence. Otherwise the CV category is
    /// derived from the element type, and an unknown category stops here. The CV step is then
    /// enabled and disabled again if its configuration is not valid. The return value is whether it
    /// ended up enabled.
    /// </summary>
    private async Task<bool> TryInferCVData(ITarget target)
    {
        if (await RecoverCVDataFromImageBase64Async(target))
        {
            return true;
        }

        var cvType = target.ElementType.ToUIVisionCategoryType();
        if (cvType is UIVisionCategoryType.Unknown)
        {
            _logger.Debug?.Write($"TryInferCVData[{target.GetDebugName()}] ::: could not infer cv type from {target.ElementType}");
            return false;
        }

        target.CvType = cvType;
        _logger.Debug?.Write($"TryInferCVData[{target.GetDebugName()}] ::: cvType={target.ElementType}");

        // For windows the recovered text is optional, so the return value is ignored.
        // RecoverCVText still overwrites CvText, possibly with null.
        if (cvType is UIVisionCategoryType.Window)
        {
            // also try to recover cv text if possible
            RecoverCVText(target);
        }

        // Text elements that get a text use their design-time rectangle as both element and text
        // area. Without a text, validity is left to the IsValid check below.
        if (cvType is UIVisionCategoryType.Text && RecoverCVText(target))
        {
            target.CvElementArea = target.DesignTimeRectangle;
            target.CvTextArea = target.DesignTimeRectangle;
            _logger.Debug?.Write($"TryInferCVData[{target.GetDebugName()}] ::: also set CvElementArea and CvTextArea");
        }

        target.Enable(TargetSearchSteps.ComputerVision);
        _logger.Debug?.Write($"TryInferCVData[{target.GetDebugName()}] ::: ENABLE CV");

        if (!target.IsValid(TargetSearchSteps.ComputerVision))
        {
            target.Disable(TargetSearchSteps.ComputerVision);
            _logger.Debug?.Write($"TryInferCVData[{target.GetDebugName()}] ::: DISABLE CV since config not valid");
        }

        return target.IsEnabled(TargetSearchSteps.ComputerVision);
    }

    /// <summary>
    /// Needs the image step enabled and a non-empty image. The decoded bitmap, enlarged to the
    /// minimum size, goes through OCR and element detection. The element info covering the whole
    /// bitmap is then used. The bitmap is disposed on exit, and the call ignores the caller's
    /// cancellation token.
    /// </summary>
    private async Task<bool> RecoverCVDataFromImageBase64Async(ITarget target)
    {
        if (!target.IsEnabled(TargetSearchSteps.ImageBase64) || string.IsNullOrEmpty(target.ImageBase64))
            return false;

        using var bitmap = _imageService.EnsureMinimumSize(_imageService.GetImage(target.ImageBase64));
        if (bitmap == null)
            return false;

        var result = (await _cvRuntimeService.GetAsync(new CVRuntimeRequest
        {
            AnalysisType = CvAnalysisType.OcrAndElementDetection,
            CacheMatching = CacheMatchingMode.CacheContains,
            Image = bitmap,
            ScaleFactor = 1.0
        }, CancellationToken.None)).GetCvElementInfo(new Rectangle(0, 0, bitmap.Width, bitmap.Height))
            ?.CVElement;

        if (result == null)
            return false;

        // With neither element nor text the target's CV fields stay untouched. CV is still enabled
        // and true returned, since a CV element was produced.
        if (result.Element is { } || result.Text is { })
        {
            // Detected text without a detected element is treated as a window.
            var category = result.Element?.CategoryType.ToUIVisionCategoryType() ?? UIVisionCategoryType.Window;

            if (!string.IsNullOrWhiteSpace(result.Text?.Text) && category != UIVisionCategoryType.Image)
            {
                // Text is not stored for image elements or when it is blank.
                target.CvText = result.Text?.Text;
            }

            target.CvType = category;
            target.CvElementArea = result.Element?.ClientRegion;
            target.CvTextArea = result.Text?.ClientRegion;
            target.CVScreenId = result.ImageId;
        }

        target.Enable(TargetSearchSteps.ComputerVision);
        return true;
    }

    /// <summary>
    /// Native text, when its step is enabled, replaces any fuzzy-selector text, even if the native
    /// text is empty. CvText is always overwritten with the chosen candidate. Returns whether that
    /// candidate is non-blank.
    /// </summary>
    private bool RecoverCVText(ITarget target)
    {
        string candidate = null;

        if (target.IsEnabled(TargetSearchSteps.IAESearch))
        {
            var fuzzySelectorResult = _fuzzyTextAugmenter.GetFuzzySelectorsWithText(target);
            candidate = fuzzySelectorResult?.FirstOrDefault()?.Text;
        }

        if (target.IsEnabled(TargetSearchSteps.NativeText))
        {
            candidate = target.NativeText;
        }

        target.CvText = candidate;
        _logger.Debug?.Write($"RecoverCVText[{target.GetDebugName()}] ::: text=" + candidate);
        return !string.IsNullOrWhiteSpace(candidate);
    }

    #endregion
}
