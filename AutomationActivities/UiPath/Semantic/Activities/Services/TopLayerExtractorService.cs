/*
 * Locates web page layers, either top layers or popups, described by the JS runner and pairs each
 * one with its UI node. Both public methods ask the JS runner for layer descriptions, then hand
 * them to GetLayerNodesAsync. That method finds all elements tagged with the layer attribute under
 * a root node, reads the attribute's value and matches it against each layer's Id prefixed by the
 * session id.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.Js;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Services;

internal class TopLayerExtractorService : ITopLayerExtractorService
{
    private readonly ISemaJsRunnerService _jsRunner;
    private readonly ITaggedLogger _logger;
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IDriverService _driverService;

    public TopLayerExtractorService(
        ISemaJsRunnerService jsRunner,
        ITaggedLoggerFactory loggerFactory,
        IDriverAsyncService driverAsyncService,
        IDriverService driverService)
    {
        _jsRunner = jsRunner;
        _logger = loggerFactory.Create<TopLayerExtractorService>();
        _driverAsyncService = driverAsyncService;
        _driverService = driverService;
    }

    public async Task<TopLayerExtractionResult[]> ExtractTopLayers(TopLayerExtractionRequest request)
    {
        var popups = await _jsRunner.GetTopLayerAsync(request.RootNode, request.SessionId, 
            request.EnableMainPopupExtraction, request.AllowOnlySmallItemsExtraction, request.OnlyMainDialogs);
        // Only layers whose tagged node is found survive; each result carries the node plus the
        // layer's Id, Tag and Role.
        return (await GetLayerNodesAsync(request.RootNode, UiNodeAttribute.TopLayer, popups,
                    request.SessionId, l => l.Id))
                    .Select(l => new TopLayerExtractionResult(l.Item1, l.Item2.Id, l.Item2.Tag, l.Item2.Role))
                    .ToArray();
    }

    public async Task<PopupExtractionResult[]> ExtractPopupsOverNodeAsync(PopupExtractionRequest request)
    {
        _logger?.Debug?.Write($"ExtractPopupsOverNodeAsync:: Extracting popups over node.");

        var popupResults = await _jsRunner.GetPopupOverNodeAsync(request.CoveredNode, request.SessionId);

        // The search root is the covered node's frame parent, or its top parent when it has no
        // frame parent.
        var frameParent = await _driverAsyncService.GetFrameParentAsync(request.CoveredNode) 
                          ?? await _driverAsyncService.GetTopParentAsync(request.CoveredNode);

        return (await GetLayerNodesAsync(frameParent, UiNodeAttribute.Popup, popupResults,
                                                            request.SessionId, l => l.Id))
                                                            .Select(p => new PopupExtractionResult(p.Item1, p.Item2.Id))
                                                            .ToArray();
    }

    private async Task<IList<(IUiNodeX, T)>> GetLayerNodesAsync<T>(IUiNodeX rootNode, UiNodeAttribute attribute, T[] layers,
                                                                string sessionId, Func<T, string> getId)
    {
        // A null or empty layer array returns early without querying the driver.
        if(layers.IsNullOrEmpty())
            return Array.Empty<(IUiNodeX, T)>();

        var findAll = new PartialSelectorData()
        {
             Selector = $"<webctrl shadowhostid='*' {attribute}='{sessionId}*' />",
             FindAll = true
        };

        // Runs with a fixed timeout of 10000 and CancellationToken.None, so callers cannot cancel
        // it; only the first result is read below.
        var multiFindResult = await _driverAsyncService.MultiFindAsync(rootNode, new ISelectorData[] { findAll }, default, default, 10000, CancellationToken.None);
        var result = multiFindResult.FirstOrDefault();
        var nodeXes = result.Value?.Matches?.Select(f => f.NodeX).ToArray();
        if(nodeXes.IsNullOrEmpty())
            return Array.Empty<(IUiNodeX, T)>();

        _logger?.Debug?.Write($"{nameof(GetLayerNodesAsync)}:: Found {nodeXes.Length} nodes for top layers.");
        var attributeResult = await _driverService.GetAttributeAsync<string>(nodeXes, attribute);
        var popupWithNodes = new List<(IUiNodeX, T)>();
        foreach (var n in nodeXes)
        {
            // Nodes with no attribute value or no matching layer are skipped; e.g. session s1 and
            // layer Id p3 match the attribute value s1_p3. If several layers match, the first
            // wins.
            if (!attributeResult.TryGetValue(n, out var id)) continue;
            var popup = layers.FirstOrDefault(f => id == $"{sessionId}_{getId(f)}");
            if(popup != null)
                popupWithNodes.Add((n, popup));
        }

        _logger?.Debug?.Write($"{nameof(GetLayerNodesAsync)}:: Found {nodeXes.Length} top layer results.");

        return popupWithNodes;
    }
}
