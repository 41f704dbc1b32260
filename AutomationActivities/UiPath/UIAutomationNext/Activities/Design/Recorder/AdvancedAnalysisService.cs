/*
 * Builds an advanced analysis of how a target's partial or fuzzy selector resolves in a live
 * application, as a hierarchy of tag nodes plus fuzzy text filters. The public entry validates the
 * request and picks a strict or fuzzy search. SearchAsync calls the search service and packs
 * matches, closest candidates and per-level ancestor matches into an IAdvancedAnalysisSearchCache.
 * The cache-based overload then picks a reference element, rebuilds its ancestor chain and asks
 * the driver for that chain's ancestry. It merges scope tags, selector tags and ancestry nodes
 * into nodes with per-attribute live values and modifiers. RefreshAdvancedAnalysisAsync reruns
 * only that second stage on an existing cache with a caller-chosen reference element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using AncestryInfo = UiPath.Core.Activities.AncestryInfo;
using NodeInfo = UiPath.Core.Activities.NodeInfo;
namespace UiPath.UIAutomationNext.Activities.Design.Recorder;

using UiPath.UIAutomationNext.Activities.Design.Recorder.Extensions;

/// <summary>
/// Holds only the injected services and loggers; everything specific to one analysis travels in the
/// search cache passed between methods, so calls share no mutable state.
/// </summary>
internal class AdvancedAnalysisService : IAdvancedAnalysisService
{
    private readonly ISelectorService _selectorService;

    private readonly IDriverAsyncService _driverService;

    private readonly ISearchService _searchService;

    private readonly ITaggedLogger _logger;

    /// <summary>
    /// Adapter over the tagged logger, handed to the search service so its messages land in the
    /// same log with their trace levels mapped.
    /// </summary>
    private readonly ILogger _searchLogger;

    public AdvancedAnalysisService(ISelectorService selectorService, IDriverAsyncService driverAsyncService, ISearchService searchService, ITaggedLoggerFactory loggerFactory)
    {
        _selectorService = selectorService;
        _driverService = driverAsyncService;
        _searchService = searchService;
        _logger = loggerFactory.Create<AdvancedAnalysisService>();
        _searchLogger = AdvancedAnalysisLogger.From(_logger);
    }

    /// <summary>
    /// These checks run before any try block, so their exceptions reach the caller instead of
    /// becoming a result. The requested step must be one of the target's enabled SearchSteps flags:
    /// a target with only Basic enabled and a Fuzzy request throws here. Only Basic and Fuzzy have
    /// an analysis; any other step throws in the switch.
    /// </summary>
    public Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(AdvancedAnalysisRequest request, CancellationToken token)
    {
        if (request.Target == null)
        {
            throw new ArgumentNullException("Target");
        }
        if (request.ApplicationCache == null)
        {
            throw new ArgumentNullException("ApplicationCache");
        }
        if (!((Enum)request.Target.SearchSteps).HasFlag((Enum)request.TargetSearchStep))
        {
            throw new InvalidOperationException($"Advanced selector analysis can NOT be performed if {request.TargetSearchStep} is not a enabled.");
        }
        return request.TargetSearchStep switch
        {
            TargetSearchSteps.Basic => GetAdvancedSelectorAnalysisAsync(request, token), 
            TargetSearchSteps.Fuzzy => GetAdvancedFuzzySelectorAnalysisAsync(request, token), 
            _ => throw new InvalidOperationException($"Advanced analysis is NOT only available for {request.TargetSearchStep}."), 
        };
    }

    /// <summary>
    /// Reuses a cache from an earlier analysis, so no new search runs. The reference element must
    /// come from that cache's Matches or ClosestMatches, otherwise EnsureValidReferenceElement
    /// throws outside the inner try block.
    /// </summary>
    public Task<AdvancedAnalysisResult> RefreshAdvancedAnalysisAsync(RefreshAdvancedAnalysisRequest request, CancellationToken token)
    {
        if (request.SearchCache == null)
        {
            throw new ArgumentNullException("SearchCache");
        }
        EnsureValidReferenceElement(request.SearchCache, request.ReferenceElement);
        return GetAdvancedAnalysisAsync(request.SearchCache, request.ReferenceElement, token);
    }

    private Task<AdvancedAnalysisResult> GetAdvancedSelectorAnalysisAsync(AdvancedAnalysisRequest request, CancellationToken token)
    {
        return GetAdvancedAnalysisAsync(request, (Func<IApplicationCache, ITarget, GetTextMethod, CancellationToken, Task<IAdvancedAnalysisSearchCache>>)SearchByStrictSelectorAsync, token);
    }

    private Task<AdvancedAnalysisResult> GetAdvancedFuzzySelectorAnalysisAsync(AdvancedAnalysisRequest request, CancellationToken token)
    {
        return GetAdvancedAnalysisAsync(request, (Func<IApplicationCache, ITarget, GetTextMethod, CancellationToken, Task<IAdvancedAnalysisSearchCache>>)SearchByFuzzySelectorAsync, token);
    }

    /// <summary>
    /// Stage one: runs the given search and then hands the cache and its default reference element
    /// to the cache-based overload. Cancellation and any other exception become Cancelled or
    /// FromException results, and the performance step is closed in finally on every path.
    /// </summary>
    private async Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(AdvancedAnalysisRequest request, Func<IApplicationCache, ITarget, GetTextMethod, CancellationToken, Task<IAdvancedAnalysisSearchCache>> searchFunc, CancellationToken token)
    {
        ITarget target = request.Target;
        IPerformanceLogger perfLogger = _logger.GetPerformanceLogger("GetAdvancedAnalysisAsync");
        try
        {
            perfLogger.StepStart("GetAdvancedAnalysisAsync");
            IApplicationCache applicationCache = request.ApplicationCache;
            IAdvancedAnalysisSearchCache searchCache = await searchFunc(applicationCache, target, request.DefaultTextMethod, token);
            // Stops before the driver ancestry queries when cancellation arrived during the
            // search.
            token.ThrowIfCancellationRequested();
            // No exact match is not an error; the analysis continues with a candidate or the
            // deepest matched ancestor as the reference element.
            if (!searchCache.Matches.Any())
            {
                _logger.Debug?.Write("No matching element found.");
                _logger.Debug?.Write($"Found {searchCache.ClosestMatches.Length} candidates.");
            }
            return await GetAdvancedAnalysisAsync(searchCache, GetDefaultReferenceElement(searchCache), token);
        }
        catch (OperationCanceledException)
        {
            _logger.Debug?.Write("GetAdvancedAnalysisAsync operation cancelled.");
            return AdvancedAnalysisResult.Cancelled;
        }
        catch (Exception ex)
        {
            _logger.Error?.Write("GetAdvancedAnalysisAsync operation ended with exception.");
            this._logger.Exception(ex);
            return AdvancedAnalysisResult.FromException(ex);
        }
        finally
        {
            perfLogger.StepEnd("GetAdvancedAnalysisAsync", null);
        }
    }

    /// <summary>
    /// Stage two: builds the node list in top-down order. Scope tags come first, all marked
    /// top-level and matched. Ancestry nodes follow: those in the selector take selector tags in
    /// order, and the rest are parsed from their own XML as context. Example: 3 selector tags, 2
    /// matched ancestor levels and no match give matchedTagsCount 2. If the ancestry holds 2
    /// in-selector nodes, tags 0 and 1 become live matches and tag 2 is appended by the tail loop
    /// without a live node.
    /// </summary>
    private async Task<AdvancedAnalysisResult> GetAdvancedAnalysisAsync(IAdvancedAnalysisSearchCache searchCache, IUiNodeElementMatch? referenceElement, CancellationToken token)
    {
        try
        {
            AncestryInfo ancestryInfo;
            // Stays empty when there is no reference node, so the hierarchy is then built from
            // scope and selector tags alone.
            NodeInfo[] ancestryNodes = Array.Empty<NodeInfo>();
            if (referenceElement?.Node != null)
            {
                int ancestryLevel = GetReferenceElementAncestryLevel(searchCache);
                // GetAncestors returns the chain root-first and ending with the reference element
                // itself, which is the order the driver receives the ancestor nodes in.
                IUiNodeElementMatch[] ancestors = (from a in GetAncestors(referenceElement, ancestryLevel, GetReferenceElementAncestors(searchCache))
                    select a).ToArray();
                // With a match or candidate the driver gets the whole selector; with ancestors
                // only, just the tags those ancestor levels matched.
                string ancestrySelectorConstraints = GetAncestrySelectorConstraints(searchCache);
                ancestryInfo = await _driverService.GetAncestryInfoAsync(referenceElement.Node, ancestors.Select((IUiNodeElementMatch a) => a.Node).ToArray(), ancestrySelectorConstraints);
                token.ThrowIfCancellationRequested();
                // A null ancestry info or hierarchy leaves ancestryNodes empty instead of failing.
                if (ancestryInfo?.TopDownHierarchy?.ToArray() != null)
                {
                    ancestryNodes = ancestryInfo?.TopDownHierarchy?.ToArray();
                }
            }
            _logger.Debug?.Write($"Found {ancestryNodes.Length} elements in ancestry.");
            SelectorModel scopeSelectorModel = searchCache.ScopeSelectorModel;
            _logger.Debug?.Write($"Found {scopeSelectorModel.Tags.Count} scope selector tags.");
            SelectorModel selectorModel = searchCache.SelectorModel;
            _logger.Debug?.Write($"Found {selectorModel.Tags.Count} selector tags.");
            int matchedTagsCount = GetMatchedTagsCount(searchCache);
            List<AdvancedAnalysisNode> nodes = scopeSelectorModel.Tags.Select((SelectorTagModel scopeTagModel) => CreateAnalysisNode(scopeTagModel, true, true, true, searchCache.TargetSearchStep)).ToList();
            int tagIndex = 0;
            foreach (NodeInfo nodeInfo in ancestryNodes)
            {
                // Top-level nodes are skipped because the scope selector's tags already head the
                // list.
                if (IsTopLevel(nodeInfo.SelectorInfo.XmlString))
                {
                    continue;
                }
                if (nodeInfo.IsInSelector)
                {
                    // tagIndex follows the selector tags in the same top-down order as the ancestry
                    // nodes flagged IsInSelector. The first matchedTagsCount of those tags are
                    // marked as matched.
                    SelectorTagModel selectorTagModel = selectorModel.Tags[tagIndex];
                    bool isMatch = tagIndex < matchedTagsCount;
                    nodes.Add(CreateAnalysisNode(selectorTagModel, false, isMatch, true, searchCache.TargetSearchStep, nodeInfo));
                    tagIndex++;
                }
                else
                {
                    // A node outside the selector contributes only the first tag of its own
                    // selector; it is added as neither matched nor in the selector.
                    SelectorTagModel selectorTagModel = _selectorService.Create(nodeInfo.SelectorInfo.XmlString).Tags[0];
                    nodes.Add(CreateAnalysisNode(selectorTagModel, false, false, false, searchCache.TargetSearchStep, nodeInfo));
                }
            }
            _logger.Debug?.Write($"Found {Math.Max(tagIndex - 1, 0)} elements in {searchCache.TargetSearchStep}.");
            // Selector tags the ancestry walk never reached are added without NodeInfo, so they
            // get no NodeX and IsLive is false.
            while (tagIndex < selectorModel.Tags.Count)
            {
                SelectorTagModel selectorTagModel = selectorModel.Tags[tagIndex];
                nodes.Add(CreateAnalysisNode(selectorTagModel, false, false, true, searchCache.TargetSearchStep));
                tagIndex++;
            }
            AdvancedAnalysisHierarchyType hierarchyType = GetHierarchyType(searchCache);
            // In Ancestor mode the reference element is an ancestor, not the target, so no active
            // match is attached to the hierarchy.
            IUiNodeElementMatch activeMatch = ((hierarchyType != AdvancedAnalysisHierarchyType.Ancestor) ? referenceElement : null);
            AdvancedAnalysisHierarchy hierarchy = AdvancedAnalysisHierarchy.From(hierarchyType, activeMatch, nodes.ToArray());
            // Filters come last because they may read the reference element's text through the
            // driver.
            AdvancedAnalysisFilters filters = await GetFiltersAsync(referenceElement, searchCache, token);
            token.ThrowIfCancellationRequested();
            return AdvancedAnalysisResult.From(searchCache, filters, hierarchy);
        }
        catch (OperationCanceledException)
        {
            _logger.Debug?.Write("GetAdvancedAnalysisAsync operation cancelled.");
            return AdvancedAnalysisResult.Cancelled;
        }
        catch (Exception ex)
        {
            _logger.Error?.Write("GetAdvancedAnalysisAsync operation ended with exception.");
            this._logger.Exception(ex);
            return AdvancedAnalysisResult.FromException(ex);
        }
    }

    /// <summary>
    /// Fixes the step to Basic so the method fits the searchFunc delegate shape.
    /// </summary>
    private Task<IAdvancedAnalysisSearchCache> SearchByStrictSelectorAsync(IApplicationCache applicationCache, ITarget target, GetTextMethod defaultTextMethod, CancellationToken token)
    {
        return SearchAsync(applicationCache, target, TargetSearchSteps.Basic, defaultTextMethod, token);
    }

    /// <summary>
    /// Fixes the step to Fuzzy so the method fits the searchFunc delegate shape.
    /// </summary>
    private Task<IAdvancedAnalysisSearchCache> SearchByFuzzySelectorAsync(IApplicationCache applicationCache, ITarget target, GetTextMethod defaultTextMethod, CancellationToken token)
    {
        return SearchAsync(applicationCache, target, TargetSearchSteps.Fuzzy, defaultTextMethod, token);
    }

    /// <summary>
    /// Builds the search request from the target and its owner's settings, calls the search
    /// service, parses the scope and selector models, and normalizes the response into a cache.
    /// Without an owner target, Visibility falls back to the enum default and WaitForReady to
    /// Interactive. The application cache is cast to ILazySearchCache, so a cache that does not
    /// implement it throws InvalidCastException.
    /// </summary>
    private async Task<IAdvancedAnalysisSearchCache> SearchAsync(IApplicationCache applicationCache, ITarget target, TargetSearchSteps step, GetTextMethod defaultTextMethod, CancellationToken token)
    {
        ISelectorData selectorData = GetSelectorData(target, step);
        IUiNodeX application = ((ILazySearchCache)applicationCache).Application;
        AdvancedSelectorSearchRequest searchRequest = new AdvancedSelectorSearchRequest
        {
            Logger = _searchLogger,
            ApplicationLocation = ((ILazySearchCache)applicationCache).ApplicationArea.Location,
            FriendlyName = target.GetDebugName(),
            Visibility = target.OwnerTarget?.Visibility ?? default(NElementVisibility),
            WaitForReady = target.OwnerTarget?.WaitForReady ?? NWaitForReady.Interactive,
            ParentNode = application,
            SelectorData = selectorData
        };
        IAdvancedSearchResponse searchResponse = await _searchService.GetAdvancedSelectorMatchesAsync(searchRequest, TimeoutToken.FromCancellationToken(token));
        token.ThrowIfCancellationRequested();
        // Both selectors are parsed only after the search. Failure of either throws, and the
        // caller turns that into a FromException result.
        if (!this._selectorService.TryCreate(target.ScopeSelector, out var selectorModel))
        {
            _logger.Error?.Write("Unable to create scope selector model.");
            throw new InvalidOperationException("Unable to create scope selector model.");
        }
        if (!this._selectorService.TryCreate(selectorData.Selector, out var specializedSelectorModel))
        {
            _logger.Error?.Write("Unable to create selector model.");
            throw new InvalidOperationException("Unable to created selector model.");
        }
        // A null response still yields a cache carrying the selector data and both models, but no
        // match collections are set on it.
        if (searchResponse == null)
        {
            return new AdvancedAnalysisSearchCache
            {
                SelectorData = selectorData,
                SelectorModel = specializedSelectorModel,
                ScopeSelectorModel = selectorModel,
                ApplicationCache = applicationCache,
                DefaultTextMethod = defaultTextMethod,
                TargetSearchStep = step
            };
        }
        // Each response collection is copied through OfType, which drops entries that are not
        // IUiNodeElementMatch. Null or empty collections become empty arrays, so later Any and
        // Length calls on the cache never see null. The ancestor collections are jagged, with one
        // array of matches per ancestor level.
        IUiNodeElementMatch[][] ancestorsClosestMatches = Array.Empty<IUiNodeElementMatch[]>();
        if (!searchResponse.ClosestAncestorMatches.IsNullOrEmpty())
        {
            ancestorsClosestMatches = searchResponse.ClosestAncestorMatches.Select(a => a.OfType<IUiNodeElementMatch>().ToArray()).ToArray();
        }
        IUiNodeElementMatch[] checkedElement = Array.Empty<IUiNodeElementMatch>();
        if (!searchResponse.ClosestMatches.IsNullOrEmpty())
        {
            checkedElement = searchResponse.ClosestMatches.OfType<IUiNodeElementMatch>().ToArray();
        }
        IUiNodeElementMatch[][] ancestorsMatched = Array.Empty<IUiNodeElementMatch[]>();
        if (!searchResponse.AncestorMatches.IsNullOrEmpty())
        {
            ancestorsMatched = searchResponse.AncestorMatches.Select(a => a.OfType<IUiNodeElementMatch>().ToArray()).ToArray();
        }
        IUiNodeElementMatch[] checkedElementMatch = Array.Empty<IUiNodeElementMatch>();
        if (!searchResponse.Matches.IsNullOrEmpty())
        {
            checkedElementMatch = searchResponse.Matches.OfType<IUiNodeElementMatch>().ToArray();
        }
        return new AdvancedAnalysisSearchCache
        {
            SelectorData = selectorData,
            SelectorModel = specializedSelectorModel,
            ScopeSelectorModel = selectorModel,
            ApplicationCache = applicationCache,
            TargetSearchStep = step,
            Matches = checkedElementMatch,
            DefaultTextMethod = defaultTextMethod,
            AncestorMatches = ancestorsMatched,
            ClosestMatches = checkedElement,
            ClosestAncestorsMatches = ancestorsClosestMatches
        };
    }

    /// <summary>
    /// Wraps the live UiObject in a UiNodeX when one exists. IsLive is true for top-level tags even
    /// without NodeInfo, and otherwise only when a live node was supplied.
    /// </summary>
    private AdvancedAnalysisNode CreateAnalysisNode(SelectorTagModel selectorTagModel, bool isTopLevelTag, bool isMatch, bool isInSelector, TargetSearchSteps searchStep, NodeInfo? nodeInfo = null)
    {
        if (selectorTagModel == null)
        {
            throw new ArgumentNullException("selectorTagModel");
        }
        AdvancedAnalysisNodeAttribute[] attributes = GetAttributes(selectorTagModel, isTopLevelTag, isInSelector, searchStep, nodeInfo);
        return new AdvancedAnalysisNode
        {
            NodeX = (nodeInfo?.UiNodeObj != null) ? new UiNodeX(nodeInfo.UiNodeObj) : null,
            Tag = selectorTagModel.Tag,
            IsTopLevel = isTopLevelTag,
            IsInSelector = isInSelector,
            IsMatch = isMatch,
            Attributes = attributes,
            IsLive = isTopLevelTag || nodeInfo != null
        };
    }

    /// <summary>
    /// Merges three attribute sources into one tag's attributes. Selector attributes without a
    /// prefix are mapped with their prefixed modifiers applied. Live attributes the selector does
    /// not name are then added with their live value. For Basic, a non-top-level tag without an idx
    /// attribute gets idx "1". Example: selector tag with name="OK", live node with name and class
    /// gives name (selected, live "OK") plus class (live only) plus idx "1".
    /// </summary>
    private AdvancedAnalysisNodeAttribute[] GetAttributes(SelectorTagModel selectorTagModel, bool isTopLevelTag, bool isInSelector, TargetSearchSteps searchStep, NodeInfo? nodeInfo = null)
    {
        Dictionary<string, string> selectableAttributes = new Dictionary<string, string>();
        if (nodeInfo != null)
        {
            selectableAttributes = GetSelectableAttributes(nodeInfo);
        }
        // Prefixed attributes are modifiers of other attributes, not attributes of their own, so
        // they are removed here and passed along for lookup.
        SelectorTagAttributeModel[] modifiers = (from m in selectorTagModel.Attributes
            where IsModifier(m)
            select m).ToArray();

        var q =
            from m in selectorTagModel.Attributes.Except(modifiers)
            let attributeModel = GetSelectorTagAttribute(m, isTopLevelTag, isInSelector, selectableAttributes,
                modifiers)
            select attributeModel;
        AdvancedAnalysisNodeAttribute[] nodeWithSelectedAttributes =
            q.ToArray<AdvancedAnalysisNodeAttribute>();

        // Live attributes whose name matches a selector attribute are skipped, so each name
        // appears once from these two sources.
        ISet<string> selectedAttributesKeys = (from a in nodeWithSelectedAttributes
                                               select a.Name).ToSet();
        AdvancedAnalysisNodeAttribute[] attributesWithUserDefinedAttributes = (from a in selectableAttributes
                                                                               where !selectedAttributesKeys.Contains(a.Key)
                                                                               select new AdvancedAnalysisNodeAttribute(a.Key, a.Value)
                                                                               {
                                                                                   LiveValue = a.Value
                                                                               }).ToArray();
        AdvancedAnalysisNodeAttribute[] result = nodeWithSelectedAttributes;
        if (!attributesWithUserDefinedAttributes.IsNullOrEmpty<AdvancedAnalysisNodeAttribute>())
        {
            result = result.Union(attributesWithUserDefinedAttributes).ToArray();
        }
        // The idx name check here ignores case, so an existing "IDX" also suppresses the default.
        if (searchStep == TargetSearchSteps.Basic && !isTopLevelTag && !result.Any((AdvancedAnalysisNodeAttribute a) => a.Name.Equals(UiNodeAttribute.Index.AttributeName, StringComparison.OrdinalIgnoreCase)))
        {
            result = result.Union(new AdvancedAnalysisNodeAttribute[1]
            {
                new AdvancedAnalysisNodeAttribute(UiNodeAttribute.Index.AttributeName, "1")
                {
                    LiveValue = "1"
                }
            }).ToArray();
        }
        return result;
    }

    /// <summary>
    /// Top-level attributes are always selectable and use their own selector value as the live
    /// value. For other tags an attribute is selectable when it is idx or the live node has it. The
    /// || short-circuits for idx, so liveValue keeps the selector value. A non-selectable attribute
    /// is present in the selector but absent on the live node: its LiveValue is null and it is
    /// flagged IsUserDefined. A null live value from the dictionary becomes an empty string.
    /// </summary>
    private AdvancedAnalysisNodeAttribute GetSelectorTagAttribute(SelectorTagAttributeModel model, bool isTopLevelAttribute, bool isSelected, IDictionary<string, string> selectableAttributes, SelectorTagAttributeModel[]? modifiers = null)
    {
        AttributeModifiers attributeModifiers = AttributeModifiers.Empty;
        if (!modifiers.IsNullOrEmpty())
        {
            attributeModifiers = GetAttributeModifiers(model, modifiers);
        }
        bool isSelectable = true;
        string liveValue = model.Value;
        if (!isTopLevelAttribute)
        {
            isSelectable = model.Name == UiNodeAttribute.Index.AttributeName || selectableAttributes.TryGetValue(model.Name, out liveValue);
        }
        AdvancedAnalysisNodeAttribute attribute = new AdvancedAnalysisNodeAttribute(model.Name, model.Value)
        {
            FuzzyLevel = attributeModifiers.FuzzyLevel,
            IsSelected = isSelected,
            MatchType = attributeModifiers.MatchingType,
            LiveValue = (isSelectable ? (liveValue ?? string.Empty) : null)
        };
        attribute.IsUserDefined = !isSelectable;
        return attribute;
    }

    /// <summary>
    /// Looks up modifiers that share the attribute's name. A fuzzylevel modifier with value "0.8"
    /// gives FuzzyLevel 0.8, parsed with the invariant culture; a non-numeric value throws
    /// FormatException out of this method. A matching modifier sets the matching type. Fuzzy
    /// matching without a fuzzylevel modifier gets level 1.0.
    /// </summary>
    private AttributeModifiers GetAttributeModifiers(SelectorTagAttributeModel model, SelectorTagAttributeModel[] modifiers)
    {
        double? fuzzyLevel = null;
        if (TryGetModifier(model.Name, "fuzzylevel", modifiers, out var fuzzyLevelModifier))
        {
            fuzzyLevel = Convert.ToDouble(fuzzyLevelModifier.Value, System.Globalization.CultureInfo.InvariantCulture);
        }
        AdvancedAnalysisMatchingType matchingType = AdvancedAnalysisMatchingType.Default;
        if (TryGetModifier(model.Name, "matching", modifiers, out var matchingModifier))
        {
            matchingType = matchingModifier.Value.ToMatchingType();
        }
        if (matchingType == AdvancedAnalysisMatchingType.Fuzzy && !fuzzyLevel.HasValue)
        {
            fuzzyLevel = 1.0;
        }
        return new AttributeModifiers
        {
            FuzzyLevel = fuzzyLevel,
            MatchingType = matchingType
        };
    }

    /// <summary>
    /// Finds the first modifier whose Prefix and Name both equal the given strings, compared
    /// case-sensitively. Any exception during the lookup is logged and reported as not found.
    /// </summary>
    private bool TryGetModifier(string attributeName, string modifierType, IEnumerable<SelectorTagAttributeModel> modifiers, out SelectorTagAttributeModel modifier)
    {
        modifier = null;
        try
        {
            modifier = modifiers.FirstOrDefault((SelectorTagAttributeModel m) => m.Prefix == modifierType && m.Name == attributeName);
            return modifier != null;
        }
        catch (Exception ex)
        {
            this._logger.Exception(ex);
            return false;
        }
    }

    /// <summary>
    /// Returns false for null, empty or unparseable selectors and for selectors with other than
    /// exactly one tag; otherwise the selector service decides.
    /// </summary>
    private bool IsTopLevel(string? selector)
    {
        SelectorModel model;
        if (string.IsNullOrEmpty(selector) || !_selectorService.TryCreate(selector, out model))
        {
            return false;
        }
        if (model.Tags.Count != 1)
        {
            return false;
        }
        SelectorTagModel arg = model.Tags[0];
        return _selectorService.IsTopLevel(arg);
    }

    /// <summary>
    /// Basic builds partial selector data that stops at the first match (FindAll false). Fuzzy lets
    /// the selector service extract fuzzy checks, which may replace the selector and supply text
    /// and a text method. Owner target settings follow, and without them accuracy falls back to
    /// 0.5, max results to 100 and the text method to Auto.
    /// </summary>
    private ISelectorData GetSelectorData(ITarget target, TargetSearchSteps step)
    {
        string selector = GetSelector(target, step);
        if (selector.IsNullOrWhiteSpace())
        {
            throw new InvalidOperationException("Advanced selector analysis can NOT be performed if selector is null or whitespace");
        }
        switch (step)
        {
            case TargetSearchSteps.Basic:
                {
                    NElementVisibility? visibility = target.OwnerTarget?.Visibility;
                    return new PartialSelectorData
                    {
                        FindAll = false,
                        Selector = selector,
                        Visibility = visibility,
                        Owner = target
                    };
                }
            case TargetSearchSteps.Fuzzy:
                {
                    FuzzySelectorResult fuzzyChecks = _selectorService.GetFuzzyChecks(selector);
                    int? fuzzyMatches = target.OwnerTarget?.FuzzyMatches;
                    GetTextMethod? textMethod = fuzzyChecks?.TextMethod;
                    return new FuzzySelectorData
                    {
                        Selector = fuzzyChecks?.Selector ?? selector,
                        Accuracy = target.OwnerTarget?.FuzzyAccuracy ?? 0.5,
                        MaxResults = fuzzyMatches ?? 100,
                        Text = fuzzyChecks?.Text,
                        TextMethod = textMethod ?? GetTextMethod.Auto,
                        Owner = target
                    };
                }
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Non-fuzzy searches have no filters. Without a reference element, or with neither matches nor
    /// candidates, only the configured method, accuracy and text are reported. Otherwise the
    /// configured method is used unless it is Auto, in which case the cache's default applies. If
    /// that is Auto too, only the score is added. Else the driver reads the element's text, and
    /// matchResult records whether text came back for that node.
    /// </summary>
    private async Task<AdvancedAnalysisFilters> GetFiltersAsync(IUiNodeElementMatch? target, IAdvancedAnalysisSearchCache searchCache, CancellationToken token)
    {
        ISelectorData selectorData = searchCache.SelectorData;
        IFuzzySelectorData fuzzySelectorData = selectorData as IFuzzySelectorData;
        if (fuzzySelectorData == null)
        {
            return AdvancedAnalysisFilters.Empty;
        }
        if (target == null || (!searchCache.Matches.Any() && !searchCache.ClosestMatches.Any()))
        {
            return AdvancedAnalysisFilters.From(fuzzySelectorData.TextMethod, fuzzySelectorData.Accuracy, fuzzySelectorData.Text);
        }
        GetTextMethod matchMethod = ((fuzzySelectorData.TextMethod != GetTextMethod.Auto) ? fuzzySelectorData.TextMethod : searchCache.DefaultTextMethod);
        if (matchMethod == GetTextMethod.Auto)
        {
            return AdvancedAnalysisFilters.From(fuzzySelectorData.TextMethod, fuzzySelectorData.Accuracy, fuzzySelectorData.Text, target.Score, null, false);
        }
        IReadOnlyDictionary<IUiNodeX, string> value = await _driverService.GetTextAsync((IEnumerable<IUiNodeX>)new IUiNodeX[1] { target.Node }, matchMethod, token);
        // A null driver result is treated as an empty map, so matchResult becomes false instead of
        // throwing.
        IReadOnlyDictionary<IUiNodeX, string> texts = value ?? new Dictionary<IUiNodeX, string>();
        token.ThrowIfCancellationRequested();
        bool matchResult = texts.TryGetValue(target.Node, out var matchText);
        return AdvancedAnalysisFilters.From(matchMethod, fuzzySelectorData.Accuracy, fuzzySelectorData.Text, target.Score, matchText, matchResult);
    }

    /// <summary>
    /// Checks Matches first, then ClosestMatches, using Contains on each; an element found in
    /// neither throws.
    /// </summary>
    private static void EnsureValidReferenceElement(IAdvancedAnalysisSearchCache searchCache, IUiNodeElementMatch? referenceElement)
    {
        if (searchCache.Matches.Any() && searchCache.Matches.Contains(referenceElement))
        {
            return;
        }
        if (searchCache.ClosestMatches.Any() && searchCache.ClosestMatches.Contains(referenceElement))
        {
            return;
        }
        throw new InvalidOperationException("Invalid reference element");
    }

    /// <summary>
    /// Without a match or candidate, the constraint is only the first N selector tags as XML, where
    /// N is the number of matched ancestor levels. Example: 2 levels of AncestorMatches join the
    /// XML of tags 0 and 1.
    /// </summary>
    private static string GetAncestrySelectorConstraints(IAdvancedAnalysisSearchCache searchCache)
    {
        string selectorString = searchCache.SelectorModel.AsText;
        if (searchCache.Matches.Any() || searchCache.ClosestMatches.Any())
        {
            return selectorString;
        }
        int ancestriesMatches = searchCache.AncestorMatches.Length;
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < ancestriesMatches; i++)
        {
            stringBuilder.Append(searchCache.SelectorModel.Tags[i].ToXml());
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// A real match means every ancestor level plus the target tag matched: 2 ancestor levels and a
    /// match give 3. Candidates or ancestors alone count only the ancestor levels.
    /// </summary>
    private static int GetMatchedTagsCount(IAdvancedAnalysisSearchCache searchCache)
    {
        if (searchCache.Matches.Any())
        {
            return searchCache.AncestorMatches.Length + 1;
        }
        return searchCache.AncestorMatches.Length;
    }

    /// <summary>
    /// Match wins over Candidate, which wins over Ancestor; the same precedence drives the
    /// reference-element helpers below.
    /// </summary>
    private static AdvancedAnalysisHierarchyType GetHierarchyType(IAdvancedAnalysisSearchCache searchCache)
    {
        if (searchCache.Matches.Any())
        {
            return AdvancedAnalysisHierarchyType.Match;
        }
        if (searchCache.ClosestMatches.Any())
        {
            return AdvancedAnalysisHierarchyType.Candidate;
        }
        return AdvancedAnalysisHierarchyType.Ancestor;
    }

    /// <summary>
    /// Takes the first match, else the first candidate, else the first element of the deepest
    /// matched ancestor level. Returns null when no level matched, which leaves the analysis
    /// without ancestry.
    /// </summary>
    private static IUiNodeElementMatch? GetDefaultReferenceElement(IAdvancedAnalysisSearchCache searchCache)
    {
        if (searchCache.Matches.Any())
        {
            return searchCache.Matches.First();
        }
        if (searchCache.ClosestMatches.Any())
        {
            return searchCache.ClosestMatches.First();
        }
        IUiNodeElementMatch[]? lastAncestors = searchCache.AncestorMatches.LastOrDefault();
        if (lastAncestors == null)
        {
            return null;
        }
        return lastAncestors.FirstOrDefault();
    }

    /// <summary>
    /// Matches pair with AncestorMatches and candidates with ClosestAncestorsMatches; with neither,
    /// the reference is itself taken from AncestorMatches.
    /// </summary>
    private static IUiNodeElementMatch[][] GetReferenceElementAncestors(IAdvancedAnalysisSearchCache searchCache)
    {
        if (searchCache.Matches.Any())
        {
            return searchCache.AncestorMatches;
        }
        if (searchCache.ClosestMatches.Any())
        {
            return searchCache.ClosestAncestorsMatches;
        }
        return searchCache.AncestorMatches;
    }

    /// <summary>
    /// The result is the number of ancestor levels above the reference element. In the
    /// ancestor-only case the reference sits in the last level, so one less is walked: 3 levels
    /// give reference from level 2 and a walk of levels 1 and 0.
    /// </summary>
    private static int GetReferenceElementAncestryLevel(IAdvancedAnalysisSearchCache searchCache)
    {
        if (searchCache.Matches.Any())
        {
            return searchCache.AncestorMatches.Length;
        }
        if (searchCache.ClosestMatches.Any())
        {
            return searchCache.ClosestAncestorsMatches.Length;
        }
        return searchCache.AncestorMatches.Length - 1;
    }

    /// <summary>
    /// Walks upward from the target, finding in each level the element whose Id equals the current
    /// element's ParentId. The stack then yields them root-first with the target last. Each level
    /// must hold that parent, otherwise First throws and the analysis ends as an exception result.
    /// Example: level 2 pushes target, parent from level 1, grandparent from level 0, and returns
    /// grandparent, parent, target.
    /// </summary>
    private static IEnumerable<IUiNodeElementMatch> GetAncestors(IUiNodeElementMatch target, int targetAncestryLevel, IReadOnlyList<IUiNodeElementMatch[]> allAncestors)
    {
        Stack<IUiNodeElementMatch> stack = new Stack<IUiNodeElementMatch>();
        stack.Push(target);
        IUiNodeElementMatch currentTarget = target;
        for (int i = targetAncestryLevel - 1; i >= 0; i--)
        {
            IUiNodeElementMatch ancestor = allAncestors[i].First((IUiNodeElementMatch f) => f.Id == currentTarget.ParentId);
            stack.Push(ancestor);
            currentTarget = ancestor;
        }
        return stack.ToArray();
    }

    private static string GetSelector(ITarget target, TargetSearchSteps step)
    {
        return step switch
        {
            TargetSearchSteps.Basic => target.PartialSelector, 
            TargetSearchSteps.Fuzzy => target.FuzzyPartialSelector, 
            _ => throw new InvalidOperationException(), 
        };
    }

    /// <summary>
    /// Works on a copy, so NodeInfo is not modified. OtherAttributes win on duplicate keys;
    /// selector attributes only fill in names not already present.
    /// </summary>
    private static Dictionary<string, string> GetSelectableAttributes(NodeInfo nodeInfo)
    {
        Dictionary<string, string> selectableAttributes = new Dictionary<string, string>(nodeInfo.OtherAttributes);
        foreach (KeyValuePair<string, string> keyValuePair in from attribute in nodeInfo.SelectorInfo.Attributes
                                                              where !selectableAttributes.ContainsKey(attribute.Key)
                                                              select attribute)
        {
            selectableAttributes.Add(keyValuePair.Key, keyValuePair.Value);
        }
        return selectableAttributes;
    }

    /// <summary>
    /// Any attribute with a non-blank prefix counts as a modifier.
    /// </summary>
    private static bool IsModifier(SelectorTagAttributeModel model)
    {
        return !string.IsNullOrWhiteSpace(model.Prefix);
    }

    /// <summary>
    /// Maps trace event types onto tagged logger levels: Critical and Error to Error, and Warning,
    /// Information and Verbose to their own levels. Every other type goes to Debug. A message is
    /// dropped when the logger exposes no writer for its level.
    /// </summary>
    private class AdvancedAnalysisLogger : ILogger
    {
        private readonly ITaggedLogger _logger;

        private AdvancedAnalysisLogger(ITaggedLogger logger)
        {
            _logger = logger;
        }

        public void Log(string message, TraceEventType eventType = TraceEventType.Verbose)
        {
            switch (eventType)
            {
                case TraceEventType.Critical:
                case TraceEventType.Error:
                    _logger.Error?.Write(message);
                    return;
                case TraceEventType.Warning:
                    _logger.Warning?.Write(message);
                    return;
                case TraceEventType.Information:
                    _logger.Info?.Write(message);
                    return;
                case TraceEventType.Verbose:
                    _logger.Verbose?.Write(message);
                    return;
                default:
                    _logger.Debug?.Write(message);
                    return;
            }
        }

        public static ILogger From(ITaggedLogger logger)
        {
            return new AdvancedAnalysisLogger(logger);
        }
    }

    /// <summary>
    /// Empty has no fuzzy level and the matching type enum's default value; it is used when a tag
    /// has no modifiers.
    /// </summary>
    private record AttributeModifiers
    {
        public static AttributeModifiers Empty { get; } = new AttributeModifiers();

        public double? FuzzyLevel { get; init; }

        public AdvancedAnalysisMatchingType MatchingType { get; init; }
    }
}
