/*
 * Builds a semantic cache from a schema extracted for a UI node, then searches that cache for the
 * elements that match a target. GetSchemaAsync collects driver facts about the node once. It then
 * loops: it extracts a schema through the DOM extractor and, when stabilization waiting is
 * enabled, asks an AppStabilizationChecker whether the app has settled. Any failure while building
 * the cache becomes a cache carrying an error message. SearchAsync merges the candidates from up
 * to three text-matching strategies into a set. Each candidate becomes a match shifted by the
 * negated offset.
 */
using System.Drawing;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Shared.Models.Semantic;
using UiPath.Shared.Anchor2.ElementMatches;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.Semantic.Activities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services;

internal class SemanticRuntimeService : ISemanticRuntimeService
{
    /// <summary>
    /// Text elements whose text is this long or longer are rejected as anchor candidates, because
    /// the check is a strict less-than.
    /// </summary>
    private const int MaxAnchorTextLength = 200;
    /// <summary>
    /// Extra element types accepted alongside a target's own type. An AnchorBase target also
    /// matches TextBox and Password elements. Types not listed here match only themselves.
    /// </summary>
    private static readonly IDictionary<NSemanticElementType, NSemanticElementType[]> s_elementTypeCompatibility = new Dictionary<NSemanticElementType, NSemanticElementType[]>
    {
        { NSemanticElementType.AnchorBase, new[] { NSemanticElementType.TextBox, NSemanticElementType.Password } }
    };

    private readonly IDOMExtractorService _domExtractorService;
    private readonly ISchemaMatchingService _schemaMatchingService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IScreenshotService _screenshotService;
    private readonly IBrowserDebuggerScopeFactory _browserDebuggerScopeFactory;
    private readonly ISemanticService _semanticService;
    private readonly IVisionService _visionService;
    /// <summary>
    /// The factory is kept besides creating _logger, because every AppStabilizationChecker built in
    /// GetSchemaAsync is handed it.
    /// </summary>
    private readonly ITaggedLoggerFactory _loggerFactory;
    private readonly ITaggedLogger _logger;

    public SemanticRuntimeService(
        IDOMExtractorService domExtractorService,
        IDriverAsyncService driverAsyncService,
        ISchemaMatchingService schemaMatchingService,
        IScreenshotService screenshotService,
        IBrowserDebuggerScopeFactory browserDebuggerScopeFactory,
        ISemanticService semanticService,
        IVisionService visionService,
        ITaggedLoggerFactory loggerFactory)
    {
        _domExtractorService = domExtractorService;
        _schemaMatchingService = schemaMatchingService;
        _driverAsyncService = driverAsyncService;
        _screenshotService = screenshotService;
        _browserDebuggerScopeFactory = browserDebuggerScopeFactory;
        _semanticService = semanticService;
        _visionService = visionService;
        _loggerFactory = loggerFactory;
        _logger = loggerFactory.Create<SemanticRuntimeService>();
    }

    /// <summary>
    /// Same as the overload below, using SemanticCacheOptions.Default.
    /// </summary>
    public Task<ISemanticCache> GetSemanticCacheAsync(IUiNodeX nodeX, CancellationToken token)
    {
        return GetSemanticCacheAsync(nodeX, SemanticCacheOptions.Default, token);
    }

    /// <summary>
    /// Every exception is caught and turned into an error cache instead of propagating.
    /// Cancellation yields the OperationCanceled text. A UiAutomationException keeps its own
    /// message. A null schema or any other exception yields the generic error text.
    /// </summary>
    public async Task<ISemanticCache> GetSemanticCacheAsync(IUiNodeX nodeX,  SemanticCacheOptions options, CancellationToken token)
    {
        try
        {
            var schema = await GetSchemaAsync(nodeX, options, token);
            return schema is null
                ? new SemanticCache(UiPath_UIAutomationNext.SemanticCacheGenericError)
                : new SemanticCache(schema);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is expected, so it is not logged, unlike the other failures.
            return new SemanticCache(UiPath_UIAutomationNext.OperationCanceled);
        }
        catch (UiAutomationException e)
        {
            _logger.Exception(e);
            return new SemanticCache(e.Message);
        }
        catch (Exception e)
        {
            _logger.Exception(e);
            return new SemanticCache(UiPath_UIAutomationNext.SemanticCacheGenericError);
        }
    }

    public async Task<ISearchResponse> SearchAsync(
        ISemanticCache cache,
        ITarget target,
        Point  offset,
        TextMatchingStrategy textMatchingStrategy,
        TimeoutToken token)
    {
        // A null cache or one without elements returns SearchResponse.Empty without calling any
        // matching service.
        return cache is null || cache.Elements.IsNullOrEmpty()
            ? SearchResponse.Empty
            : await SearchSemanticAsync(cache.Elements, target, offset, textMatchingStrategy, token);
    }

    /// <summary>
    /// Returns null only when the DOM extractor yields no schema. Otherwise it returns the last
    /// schema extracted before the loop ended. The ThrowIfCancellationRequested calls between the
    /// driver calls stop work early, and the caller converts the exception into an error cache.
    /// </summary>
    private async Task<Schema> GetSchemaAsync(IUiNodeX nodeX, SemanticCacheOptions options, CancellationToken token)
    {
        // Read once, then reused as AppNode in every extraction attempt of the loop below.
        IUiNodeX? topParentX = await _driverAsyncService.GetTopParentAsync(nodeX);

        token.ThrowIfCancellationRequested();

        NBrowserType browserType = await _driverAsyncService.GetBrowserTypeAsync(nodeX);

        token.ThrowIfCancellationRequested();

        bool isWeb = await _driverAsyncService.IsWebAsync(nodeX);
        string urlStr = string.Empty;
        // The URL is only queried for web nodes. For other nodes urlStr keeps its initial value.
        if (isWeb)
        {
            urlStr = await _driverAsyncService.GetAttributeAsync<string>(nodeX, UiNodeAttribute.Url);
        }

        token.ThrowIfCancellationRequested();

        _logger.Debug?.Write($"GetSchemaAsync ::: browserType={browserType}, isWeb={isWeb}, url={urlStr}");

        // Seeds the loop from the caller's options, so a screenshot supplied in options is used on
        // the first pass instead of capturing a new one. The no-op debugger scope lets the finally
        // block dispose something even if the checker never replaces it.
        var data = new AppStabilizationData
        {
            Area = options.ScreenshotArea ?? Rectangle.Empty,
            ImageBase64 = options.ScreenshotBase64,
            DebuggerScope = NoOpBrowserDebuggerScope.Instance,
            Node = nodeX,
            BrowserType = browserType
        };

        Schema? schema = null;
        // Holds the schema from the previous pass so the checker can compare it with the newly
        // extracted one.
        Schema? lastStableMatchingSchema = null;
        var checker = new AppStabilizationChecker(_browserDebuggerScopeFactory, _screenshotService, _visionService, _loggerFactory);
        try
        {
            while (!token.IsCancellationRequested)
            {
                // A fresh capture, with the image prefetched, happens only when no usable image is
                // at hand. After a stability check, data already carries the checker's new image,
                // so the next pass extracts from that.
                if (string.IsNullOrWhiteSpace(data.ImageBase64))
                {
                    data = await checker.GetDataAsync(nodeX, browserType, prefetchImage: true, token);
                    token.ThrowIfCancellationRequested();
                }

                var indicateData = new IndicateElementData
                {
                    AppNode = topParentX,
                    Node = nodeX,
                    BrowserType = browserType,
                    Url = urlStr,
                    ImageArea = data.Area,
                    ImageBase64 = data.ImageBase64
                };

                schema = await _domExtractorService.GetSchemaAsync(
                    new ExtractDOMRequest()
                    {
                        IndicateData = indicateData,
                        ExtractCVTables = false,
                        ExtractFrameworkTables = false,
                        EnableContextNodesCollection = options.Purpose == SemanticCachePurpose.Find,
                        EnableFormRootNodesCollection = options.Purpose == SemanticCachePurpose.Find,
                        EnableTextNodes = options.EnableTextNodes,
                        EnableAds = options.EnableAds,
                        DebuggerScope = data.DebuggerScope
                    },
                    new DOMSettings
                    {
                        EnableFullExtraction = true,
                        EnableGroups = options.EnableGroups
                    },
                    token);

                // Exits at once; the finally block still disposes the scope, and
                // GetSemanticCacheAsync maps the null to the generic error.
                if (schema is null)
                {
                    return null;
                }

                schema.Node = nodeX;
                schema.IndicateElementData = indicateData;

                // Without stabilization waiting, the first extracted schema is returned.
                if (!options.EnableWaitForStabilization)
                {
                    break;
                }

                // Once the checker's RetryCount reaches 3, the latest schema is accepted as stable
                // and no further check is made.
                if (checker.RetryCount >= 3)
                {
                    _logger.Debug?.Write($"GetSchemaAsync ::: WaitForStabilization - EXCEEDED max attempts, assume stable");
                    break;
                }

                // A null result means the checker judged the app stable. Otherwise it returns a
                // new area and image to extract from on the next pass.
                AppStabilizationData? newData = await checker.CheckIfStableAsync(data, schema, lastStableMatchingSchema, token);
                if(newData == null)
                {
                    break;
                }

                lastStableMatchingSchema = schema;
                // Only the area and image change; Node, BrowserType and the checker's debugger
                // scope carry over.
                data = data with
                {
                    Area = newData.Area,
                    ImageBase64 = newData.ImageBase64
                };
            }
        }
        finally
        {
            // Runs on every exit from the loop, including exceptions, and disposes whichever scope
            // data holds at that point.
            data.DebuggerScope.Dispose();
        }

        // If the loop ended because of cancellation, this throws instead of returning a possibly
        // unstable schema.
        token.ThrowIfCancellationRequested();

        _logger.Debug?.Write("GetSchemaAsync ::: DONE - return schema");
        return schema;
    }

    /// <summary>
    /// Each strategy runs only when its flag is set, and the strategies run in a fixed order. The
    /// HashSet ensures an element found by several strategies appears only once. No candidates at
    /// all gives SearchResponse.Empty.
    /// </summary>
    private async Task<ISearchResponse> SearchSemanticAsync(IReadOnlyCollection<ISemanticElement> elements, ITarget target, Point offset, TextMatchingStrategy textMatchingStrategy, TimeoutToken token)
    {
        var candidates = new HashSet<ISemanticElement>();
        if (textMatchingStrategy.HasFlag(TextMatchingStrategy.Hierarchy))
        {
            var searchResults = await GetSchemaMatchingTextMatches(target, elements, token);
            candidates.UnionWith(searchResults);
        }
        if (textMatchingStrategy.HasFlag(TextMatchingStrategy.Similarity))
        {
            var searchResults = await GetSemanticTextMatches(target, elements, token);
            candidates.UnionWith(searchResults);
        }
        if (textMatchingStrategy.HasFlag(TextMatchingStrategy.QaDom))
        {
            var searchResults = await GetQaDomTextMatches(target, elements, token);
            // The QaDom strategy yields at most one element, and a null result adds nothing.
            if (searchResults is not null)
            {
                candidates.Add(searchResults);
            }
        }

        return candidates.Count is 0
            ? SearchResponse.Empty
            : SearchResponse.From(GetMatches(candidates, offset));
    }

    /// <summary>
    /// Each distinct candidate description becomes one key-only schema element. Schema matching
    /// then compares these against the target's description. All candidates that share a
    /// description in the best-scoring group are returned. A target without a description instead
    /// gets the compatible candidates that also lack one.
    /// </summary>
    private async Task<IEnumerable<ISemanticElement>> GetSchemaMatchingTextMatches(ITarget target, IEnumerable<ISemanticElement> elements, TimeoutToken token)
    {
        var compatibleElements = GetCompatibleCandidates(target, elements);

        var semanticDescription = target.GetSemanticDescription();
        if (semanticDescription.IsNullOrWhiteSpace())
        {
            return GetCandidatesWithoutDescription(compatibleElements);
        }

        var candidatesMapping = new Dictionary<ISchemaElement, List<ISemanticElement>>();
        var schemaElementsCache = new Dictionary<string, ISchemaElement>();
        // Candidates without a description cannot be mapped to a schema key, so they are dropped
        // here.
        var candidates = compatibleElements.Where(x => !string.IsNullOrWhiteSpace(x.Description));
        foreach (var candidate in candidates)
        {
            var tooltip = candidate.Description!;
            // The cache makes duplicate descriptions share one schema element. For example, two
            // buttons both described "Save" yield a single key that maps to both buttons.
            if (!schemaElementsCache.TryGetValue(tooltip, out var schemaElement))
            {
                schemaElement = SchemaElement.KeyOnly(tooltip).FormatKey();
                schemaElementsCache[tooltip] = schemaElement;
                candidatesMapping[schemaElement] = new List<ISemanticElement>();
            }
            candidatesMapping[schemaElement].Add(candidate);
        }

        // The target's description forms a one-element source schema, matched against the schema
        // built from all candidate keys.
        var schemaToVerify = GetSchema(new[] { SchemaElement.KeyOnly(target.GetSemanticDescription()).FormatKey() });
        var searchedSchema = GetSchema(candidatesMapping.Keys.ToArray());
        var schemaMatchingResult = await _schemaMatchingService.GetSchemaMatchingAsync(
            schemaToVerify,
            searchedSchema,
            applyTransformations: false,
            token.CancellationToken);
        // The result of this method is passed straight to HashSet.UnionWith by the caller.
        if (token.IsCancellationRequested || schemaMatchingResult is null)
        {
            return Enumerable.Empty<ISemanticElement>();
        }

        // Scores are truncated to int before grouping, so mappings with scores of 2.3 and 2.9 land
        // in the same top group of 2. MaxBy returns null when no mapping has both ends set, and an
        // empty sequence is returned then.
        var matchingElementMapping = schemaMatchingResult.Mappings
            .Where(e => e.SourceElement is not null && e.TargetElement is not null)
            .GroupBy(e => (int)e.Score)
            .MaxBy(e => e.Key)
            ?.SelectMany(e => candidatesMapping[e.TargetElement])
            ?? Enumerable.Empty<ISemanticElement>();

        return matchingElementMapping;
    }

    /// <summary>
    /// Groups compatible candidates by their formatted description label and sends the distinct
    /// labels to the semantic service. The service picks one label, and every element in that group
    /// is returned. A null answer gives an empty result.
    /// </summary>
    private async Task<IEnumerable<ISemanticElement>> GetSemanticTextMatches(ITarget target, IEnumerable<ISemanticElement> elements, TimeoutToken token)
    {
        var compatibleElements = GetCompatibleCandidates(target, elements);

        var semanticDescription = target.GetSemanticDescription();
        if (semanticDescription.IsNullOrWhiteSpace())
        {
            return GetCandidatesWithoutDescription(compatibleElements);
        }

        // Unlike the schema-matching path, no description filter is applied before grouping.
        var candidatesBydDescription = compatibleElements
            .GroupBy(c => c.Description.FormatLabel())
            .ToDictionary(g => g.Key, g => (IEnumerable<ISemanticElement>)g);

        var searchRequest = new SemanticServiceRequest
        {
            Candidates = candidatesBydDescription.Keys,
            ToMatch = target.GetSemanticDescription(),
            Type = SemanticServiceElementType.Plain
        };
        var schemaMatchingResult = await _semanticService.GetMatchingLabelAsync(searchRequest, token.CancellationToken);

        // The label the service returns is used as the grouping key, so all elements formatted to
        // that label come back together.
        var searchResults = schemaMatchingResult is null
            ? Array.Empty<ISemanticElement>()
            : candidatesBydDescription[schemaMatchingResult];

        return searchResults;
    }

    /// <summary>
    /// Only targets implementing ITargetAnchorable are accepted; any other target throws
    /// NotImplementedException, which SearchSemanticAsync does not catch. Only interactive elements
    /// are candidates, but the full element list is also passed to the service. Without a target
    /// description, the result is the first interactive element lacking a description, or null.
    /// </summary>
    private async Task<ISemanticElement> GetQaDomTextMatches(ITarget target, IReadOnlyCollection<ISemanticElement> elements, TimeoutToken token)
    {
        if (target is not ITargetAnchorable)
        {
            throw new NotImplementedException($"Can't use {nameof(TextMatchingStrategy.QaDom)} to search for anchors");
        }

        var candidates = elements.OfType<ISemanticInteractiveElement>().ToList();
        var semanticDescription = target.GetSemanticDescription();
        if (semanticDescription.IsNullOrWhiteSpace())
        {
            return GetCandidatesWithoutDescription(candidates).FirstOrDefault();
        }

        var searchResult = await _semanticService.GetMatchingElementAsync(elements, candidates, target.GetSemanticDescription(), token.CancellationToken);
        return searchResult;
    }

    /// <summary>
    /// Cast needs every element to be a SchemaElement at runtime; otherwise enumeration throws
    /// InvalidCastException.
    /// </summary>
    private static Schema GetSchema(IEnumerable<ISchemaElement> elements)
        => new(DetectionType.Auto, elements.Cast<SchemaElement>());

    private static IEnumerable<IElementMatch> GetMatches(IEnumerable<ISemanticElement> elements, Point offset)
    {
        // Every match gets the fixed score 1.0. The array is materialized so that the offsets
        // applied below change the same objects that are returned.
        var matchedElements = elements.Select((e) => new SemanticElementMatch(e, 1.0)).Cast<IElementMatch>().ToArray();

        // The OCR candidates returned by SemanticService share the same coordinates (from OCR coordinate space)
        // as the Vision's boxes (from image coordinate space). However, if we selected a screenshot area from
        // the app, the boxes' coordinates are offset by -screenshotArea.x -> -screenshotArea.y with respect to
        // app coordinates.
        // Alignment is not needed for Browsers since the screenshot it's taken only from their content, not
        // the whole app, which includes Window headers.

        // The PipeServer then performs the conversion from image coordinates to app coordinates by calling
        // OffsetRelative on the underlying SemanticElementMatch objects. This conversion depends on the
        // IElementMatch.TargetType property - AlignImage vs AlignApp - we ignore it since the first one doesn't
        // ever get instantiated here, as explained above.

        // For anchors we apply the same concept of offset. If we have an image anchor which was found via
        // StableAlgorithm and have a reference offset, the SemanticElementMatch.BrokerReferenceOffset will
        // be applies on top of the SemanticService search result.
        matchedElements.ForEach(e => e.Offset(new Point(-offset.X, -offset.Y)));

        return matchedElements;
    }

    /// <summary>
    /// For example, an AnchorBase target type allows AnchorBase, TextBox and Password elements,
    /// while a TextBox target type allows TextBox elements only.
    /// </summary>
    private static IEnumerable<ISemanticElement> GetCompatibleElements(IEnumerable<ISemanticElement> elements, NSemanticElementType elementType)
    {
        var compatibleTypes = new HashSet<NSemanticElementType> { elementType };
        if (s_elementTypeCompatibility.TryGetValue(elementType, out var values))
        {
            compatibleTypes.UnionWith(values);
        }

        return elements.Where(e => compatibleTypes.Contains(e.ElementType));
    }

    private static IEnumerable<ISemanticTextElement> GetAnchorCandidates(IEnumerable<ISemanticTextElement> elements)
        => elements.Where(IsValidAnchorElement);

    /// <summary>
    /// For example, text of 199 characters passes, while text of 200 characters or blank text is
    /// rejected.
    /// </summary>
    private static bool IsValidAnchorElement(ISemanticTextElement element)
        => !string.IsNullOrWhiteSpace(element.Text)
           && element.Text.Length < MaxAnchorTextLength;

    /// <summary>
    /// Targets that are not ITargetAnchorable are matched against text elements passing the anchor
    /// text check. ITargetAnchorable targets are matched against interactive elements of a
    /// compatible type.
    /// </summary>
    private static IEnumerable<ISemanticElement> GetCompatibleCandidates(ITarget target, IEnumerable<ISemanticElement> elements)
    {
        return target is not ITargetAnchorable
            ? GetAnchorCandidates(elements.OfType<ISemanticTextElement>())
            : GetCompatibleElements(elements.OfType<ISemanticInteractiveElement>(), target.SemanticElementType);
    }

    /// <summary>
    /// Used when the target has no description: only candidates whose own description is blank are
    /// kept.
    /// </summary>
    private static IEnumerable<ISemanticElement> GetCandidatesWithoutDescription(IEnumerable<ISemanticElement> candidates)
    {
        return candidates.Where(c => c.Description.IsNullOrWhiteSpace());
    }
}
