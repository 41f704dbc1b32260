using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal partial class DOMExtractorService : BaseExtractor<ExtractDOMRequest>, IDOMExtractorService
{
    private async Task<AnalysisResponse> GetElementsAsync(AnalysisRequest request, IUiNodeX rootNode, CancellationToken token)
    {
        var sw = Stopwatch.StartNew();
        var sessionId = request.SessionId;
        TopLayerExtractionResult[] topLayersToExtract = [new TopLayerExtractionResult(rootNode)];

        if (request.EnableTopLayerDetection)
        {
            var topLayerRequest = new TopLayerExtractionRequest(rootNode, sessionId, !request.EnableFullExtraction);
            var topLayers = await _topLayerExtractorService.ExtractTopLayers(topLayerRequest);
            ((IBaseLogger)_logger).Debug?.Write($"Found {topLayers.Length} top layers.");
            request.ProgressAction("GetTopLayerAsync", sw.ElapsedMilliseconds);
            sw.Restart();
            // With no layers detected, the root node alone is extracted.
            if (topLayers.Length > 0)
                topLayersToExtract = topLayers;
        }

        // Extraction of every layer waits here for the debugger attach started elsewhere;
        // top-layer detection above runs before this wait.
        await request.DebuggerAttachTask;
        request.ProgressAction("Attached debugger", sw.ElapsedMilliseconds);
        sw.Restart();
        var response = new AnalysisResponse();

        foreach (var topLayer in topLayersToExtract)
        {
            // Each layer's IDs start one past the highest ID merged so far, so layers never
            // overlap; with no elements yet, the default of RootElementId - 1 makes the first
            // layer start exactly at RootElementId.
            var maxExistingElementId = response.Elements.MaxOrDefault(f => f.Id, request.RootElementId - 1);
            var isInIFrame = request.IsInIFrame;
            if (topLayer.Tag is not null)
            {
                ((IBaseLogger)_logger).Debug?.Write($"Top layer found with tag={topLayer.Tag}, role={topLayer.Role} with sessionId={sessionId}");
                // An iframe layer marks its elements as in a frame; otherwise the request's own
                // flag is kept.
                if ("iframe".Equals(topLayer.Tag, StringComparison.OrdinalIgnoreCase))
                    isInIFrame = true;
            }

            // The request is copied with only these two fields changed, leaving the caller's
            // request untouched.
            var context = request with
            {
                RootElementId = maxExistingElementId + 1,
                IsInIFrame = isInIFrame,
            };
            var singleTopLayerResponse = await GetElementsFromTopLayerAsync(rootNode, topLayer.Node, context, token);
            response = response.MergeWith(singleTopLayerResponse);
        }

        return response;
    }
}
