using System.Drawing;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Shared.Text;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Models.CV;
using IScreenshotService = UiPath.Semantic.Activities.Services.Contracts.IScreenshotService;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Analyses the image of an indicated element through the computer-vision runtime, at the
/// semantic server: its UI elements, tables and words, and for each element the nearest word on
/// its left or above it as its anchor. The first word of a result holds the whole text.
/// </summary>
internal class ComputerVisionService : IComputerVisionService
{
    private readonly ICVRuntimeService _cvRuntimeService;
    private readonly IImageService _imageService;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IConfigService _configService;
    private readonly IOperationContextService _operationContextService;
    private readonly IScreenshotService _screenshotService;
    private readonly ISemanticServerLocatorService _serverLocatorService;
    private readonly IBrowserDebuggerScopeFactory _debuggerScopeFactory;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly IUserIdentityProvider _userIdentityProvider;
    private readonly ITaggedLogger _logger;

    public ComputerVisionService(
        ICVRuntimeService cvRuntimeService,
        IImageService imageService,
        IDriverAsyncService driverAsyncService,
        IConfigService configService,
        IOperationContextService operationContextService,
        IScreenshotService screenshotService,
        ISemanticServerLocatorService serverLocatorService,
        IBrowserDebuggerScopeFactory debuggerScopeFactory,
        ISemanticTelemetryService telemetryService,
        ITaggedLoggerFactory loggerFactory,
        IUserIdentityProvider userIdentityProvider)
    {
        _cvRuntimeService = cvRuntimeService;
        _imageService = imageService;
        _driverAsyncService = driverAsyncService;
        _configService = configService;
        _operationContextService = operationContextService;
        _screenshotService = screenshotService;
        _serverLocatorService = serverLocatorService;
        _debuggerScopeFactory = debuggerScopeFactory;
        _telemetryService = telemetryService;
        _userIdentityProvider = userIdentityProvider;
        // TryCreate can leave _logger null, which is why every use goes through the
        // null-conditional operator.
        loggerFactory.TryCreate(nameof(ComputerVisionService), out _logger);
    }

    /// <summary>
    /// Returns null rather than throwing when there is no image, the analysis type is None, or the
    /// analysis fails or is cancelled, so callers must check for null.
    /// </summary>
    public async Task<ComputerVisionAnalysisResult> GetAnalysisAsync(SemaCvAnalysisRequest request, CancellationToken token)
    {
        var imageBase64 = request.IndicateElementData?.ImageBase64;
        if (string.IsNullOrEmpty(imageBase64) || request.AnalysisType == CvAnalysisType.None)
        {
            return null;
        }

        var cache = await AnalyzeAsync(imageBase64, request.AnalysisType, token);
        if (cache == null || token.IsCancellationRequested)
        {
            return null;
        }

        // Elements and words are materialized once, so the word list and the anchor relations are
        // built from the same arrays.
        var elements = cache.Elements.ToArray();
        var words = cache.MergedWords.ToArray();

        // AnchorRelations is null unless the Anchors flag is set, which is different from an empty
        // collection.
        return new ComputerVisionAnalysisResult
        {
            CvElementData = elements,
            Tables = cache.Tables.ToArray(),
            WordInfos = GetWordInfos(words),
            AnchorRelations = request.AnalysisType.HasFlag(CvAnalysisType.Anchors) ? GetAnchorRelations(elements, words) : null
        };
    }

    /// <summary>
    /// Gives one word array per image, in input order. If any page fails or is cancelled, the pages
    /// already read are dropped and the result is null.
    /// </summary>
    public async Task<IEnumerable<IWordInfo[]>> GetOCRAsync(string[] imagesBase64, CancellationToken token)
    {
        var pages = new List<IWordInfo[]>();
        foreach (var imageBase64 in imagesBase64)
        {
            var cache = await AnalyzeAsync(imageBase64, CvAnalysisType.Ocr, token);
            if (cache == null || token.IsCancellationRequested)
            {
                return null;
            }

            pages.Add(cache.MergedWords.Select(w => (IWordInfo)new WordInfo(w.Text, w.ClientRegion)).ToArray());
        }

        return pages;
    }

    private async Task<CVRuntimeCache> AnalyzeAsync(string imageBase64, CvAnalysisType analysisType, CancellationToken token)
    {
        var server = await _serverLocatorService.GetServerURLAsync();
        // The image is disposed only when this method returns, after the awaited runtime call has
        // finished with it.
        using var image = _imageService.GetImage(imageBase64);
        _logger?.Debug?.Write($"Computer vision analysis {analysisType} of a {image.Width}x{image.Height} image");

        return await _cvRuntimeService.GetAsync(new CVRuntimeRequest
        {
            AnalysisType = analysisType,
            Image = image,
            CustomServer = new ServerSettings(server, null, false)
        }, token);
    }

    /// <summary>
    /// The whole text comes first, then each word.
    /// </summary>
    private static IWordInfo[] GetWordInfos(WordInfoModel[] words)
    {
        // Aggregate without a seed throws on an empty sequence, so empty input must return here.
        if (words.Length == 0)
        {
            return [];
        }

        // Union of all word boxes. For example, (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
        var area = words.Select(w => w.ClientRegion).Aggregate(Rectangle.Union);
        // The word texts are joined with single spaces, in the order the merged words arrive.
        var text = new WordInfo(string.Join(" ", words.Select(w => w.Text)), area);

        return words.Select(w => (IWordInfo)new WordInfo(w.Text, w.ClientRegion)).Prepend(text).ToArray();
    }

    /// <summary>
    /// Each word is its own target and anchor; each element is anchored by the nearest word that
    /// ends on its left on the same line, else by the nearest one that ends above it.
    /// </summary>
    private static IReadOnlyCollection<IAnchorRelation> GetAnchorRelations(CvElementData[] elements, WordInfoModel[] words)
    {
        // Word relations come first in the list and element relations follow, one per element.
        var relations = words
            .Select(w => (IAnchorRelation)new AnchorRelation(
                new OcrElementData { Text = w.Text, ClientRegion = w.ClientRegion, AbsoluteRegion = w.AbsoluteRegion },
                [new WordInfo(w.Text, w.ClientRegion)]))
            .ToList();

        foreach (var element in elements)
        {
            var region = element.ClientRegion;
            // A left candidate ends at or before the element's left edge and overlaps it
            // vertically. The nearest one wins, for example an element left of 100 and a word
            // right of 80 give a distance of 20. OrderBy is stable, so ties go to the earlier
            // word.
            var anchor = words
                .Where(w => w.ClientRegion.Right <= region.Left && w.ClientRegion.Top < region.Bottom && w.ClientRegion.Bottom > region.Top)
                .OrderBy(w => region.Left - w.ClientRegion.Right)
                .FirstOrDefault()
                ?? words
                .Where(w => w.ClientRegion.Bottom <= region.Top && w.ClientRegion.Left < region.Right && w.ClientRegion.Right > region.Left)
                .OrderBy(w => region.Top - w.ClientRegion.Bottom)
                .FirstOrDefault();

            // An element with no anchor gets an empty anchor collection, never null.
            relations.Add(new AnchorRelation(element, anchor == null ? [] : [new WordInfo(anchor.Text, anchor.ClientRegion)]));
        }

        return relations;
    }

    private record AnchorRelation(CoreElementData Target, IReadOnlyCollection<IWordInfo> Anchors) : IAnchorRelation;
}
