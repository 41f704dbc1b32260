/*
 * Detects HTML popups that block a browser target during runtime fault analysis, and turns them
 * into a blocked-by-popup exception. AnalyzeAsync checks, in order, that the strategy is enabled,
 * that an app node exists and is a browser, and that an application cache can be found for its top
 * parent. It then gathers popup nodes, either from every top layer or only from layers over an
 * HTML or web target. PopupInformationFromNode turns each node into a PopupDetection, with
 * rectangles made relative to the popup and the node registered as an anchor target.
 * GenerateExceptionFromDetection wraps these detections.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.CommonConverters;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Configs.Strategies;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts.Models;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.API.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

[Guid("377DFB00-40FB-4AA1-87C0-8A1615A8F240")]
internal class BrowserHtmlPopup : IFaultAnalyzer
{
    private readonly IDriverAsyncService _driverAsyncService;
    private readonly IPopupInformationService _popupInformationService;
    private readonly ISelectionSessionData _selectionSessionData;
    private readonly ITopLayerExtractorService _topLayerExtractorService;
    private readonly IRuntimeAnalyzerConfigService _configService;
    private readonly ITaggedLogger _logger;

    public BrowserHtmlPopup(
        IRuntimeAnalyzerConfigService configService,
        ISelectionSessionData selectionSessionData,
        IDriverAsyncService driverAsyncService,
        IPopupInformationService popupInformationService,
        ITopLayerExtractorService topLayerExtractorService,
        ITaggedLoggerFactory loggerFactory
    )
    {
        _configService = configService;
        _selectionSessionData = selectionSessionData;
        _driverAsyncService = driverAsyncService;
        _popupInformationService = popupInformationService;
        _topLayerExtractorService = topLayerExtractorService;
        _logger = loggerFactory.Create<BrowserHtmlPopup>();
    }

    /// <summary>
    /// Returns null when any gate fails, when no popup nodes are found, or when every node is
    /// dropped. A non-null result always holds at least one detection.
    /// </summary>
    public async Task<AnalysisInformation?> AnalyzeAsync(ActivityRuntimeTargetContext runtimeData, CollectDataSettings settings, CancellationToken token)
    {
        _logger.Debug?.Write("Analyzing for BrowserHtmlPopup");
        var config = await _configService.GetAIRobotConfig();
        if (!config.GetStrategyConfig<BrowserHtmlPopupConfig>().Enabled)
            return null;

        if (runtimeData.TargetAppNode == null)
        {
            _logger.Debug?.Write("Target app node is null");
            return null;
        }

        var isBrowser = await _driverAsyncService.IsBrowserAsync(runtimeData.TargetAppNode);
        _logger.Debug?.Write($"isBrowser: {isBrowser}");
        if (!isBrowser) return null;

        // A null cache ends the analysis here, before any popup extraction runs. The cache is
        // later passed to every CreateAsync call.
        var selectionSessionData = await GetApplicationCacheAsync(runtimeData.TargetAppNode);
        if (selectionSessionData == null) return null;

        var appPosition = await _driverAsyncService.GetPositionAsync(runtimeData.TargetAppNode) ?? Rectangle.Empty;
        var popupNodes = new List<IUiNodeX>();

        _logger.Debug?.Write($"Target: {runtimeData.TargetInfo?.Target != null}");
        // Extensive detection wins over the target path and ignores the target entirely. If it is
        // off and there is no target, popupNodes stays empty and the method returns null below.
        if (settings.HtmlPopupsExtensiveDetection)
        {
            _logger.Debug?.Write("Using settings.HtmlPopupsExtensiveDetection");
            // Top-layer results whose Node is null are dropped by WhereNotNull.
            popupNodes.AddRange((await ExtractAllPopups(runtimeData.TargetAppNode)).Select(p => p.Node).WhereNotNull());
        }
        else if (runtimeData.TargetInfo?.Target != null)
        {
            // A recovered target node is preferred over the node from the original search result.
            var targetNode = runtimeData.TargetInfo.RecoveredTargetNode ?? runtimeData.TargetInfo.OriginalSearchResult?.Target?.UiNode;
            if (targetNode == null)
            {
                _logger.Debug?.Write("No target found");
                return null;
            }
            
            if (!await _driverAsyncService.IsValidAsync(targetNode))
            {
                _logger.Debug?.Write("Target node is not valid");
                return null;
            }

            var nodeSubsystem = await _driverAsyncService.GetAttributeAsync<string>(targetNode, UiNodeAttribute.UiSystemName);
            // Only the "html" and "webctrl" subsystems pass. Any other value, including null, ends
            // the analysis.
            if (!(nodeSubsystem == "html" || nodeSubsystem == "webctrl"))
            {
                _logger.Debug?.Write("Target node subsystem is neither Html nor Web");
                return null;
            }

            var popups = await ExtractPopupsOverTarget(runtimeData.TargetAppNode, targetNode);
            // Unlike the extensive path, nodes here are added without null filtering.
            popupNodes.AddRange(popups.Select(l => l.Node));
        }

        if (!popupNodes.Any())
        {
            _logger.Debug?.Write("No popup root nodes");
            return null;
        }

        var popupsInformation = new List<DetectionBase>();

        foreach (var node in popupNodes)
        {
            var popup = await PopupInformationFromNode(node, selectionSessionData, appPosition, settings.CollectImages, token);

            if (popup == null)
            {
                _logger.Debug?.Write("No popup info for node");
                continue;
            }
            
            // A popup with null or empty Targets is still reported, unless the node carries a
            // non-empty PopupOverlay attribute.
            if (popup.Targets is not { Length: > 0 })
            {
                if ((await _driverAsyncService.GetAttributeAsync<string>(node, UiNodeAttribute.PopupOverlay)).Length > 0)
                {
                    _logger.Debug?.Write("Skipping overlay popup without targets");
                    continue;
                }
            }
            
            // Every kept detection gets the same window target, built from the runtime app.
            popup.WindowTarget = runtimeData?.TargetApp?.ToTargetAppDto();
            popupsInformation.Add(popup);
            // Checked after each node, so cancellation throws instead of returning partial
            // detections.
            token.ThrowIfCancellationRequested();
        }
        
        _logger.Debug?.Write($"popupsInformation.Count: {popupsInformation.Count}");
        
        return popupsInformation.Count == 0 ? null : new AnalysisInformation(this) { Detections = popupsInformation };
    }

    /// <summary>
    /// Returns null for an empty sequence. Only PopupDetection items are copied into PopupInfo;
    /// other detection types are filtered out by OfType.
    /// </summary>
    public UiAutomationException? GenerateExceptionFromDetection(IEnumerable<DetectionBase>? detections, Exception initialException, CancellationToken token)
    {
        if (!detections!.Any())
            return null;

        return new BrowserPagePopupDetectedException(
                UiPath_UIAutomationNext.BrowserExecutedBlockedByHTMLPopupException,
                initialException
            )
            {
                PopupInfo = detections.OfType<PopupDetection>().ToList()
            };
    }

    private async Task<PopupExtractionResult[]> ExtractPopupsOverTarget(IUiNodeX targetAppNode, IUiNodeX nodeX)
    {
        _logger.Debug?.Write("Extracting popups over target");
        // A fresh id is made for each extraction request, so separate analyses never share one.
        var analysisId = Guid.NewGuid().ToString();
        var request = new PopupExtractionRequest(targetAppNode, nodeX, analysisId);
        return await _topLayerExtractorService.ExtractPopupsOverNodeAsync(request);
    }

    private async Task<TopLayerExtractionResult[]> ExtractAllPopups(IUiNodeX targetAppNode)
    {
        var analysisId = Guid.NewGuid().ToString();
        var request = new TopLayerExtractionRequest(targetAppNode, analysisId);
        return await _topLayerExtractorService.ExtractTopLayers(request);
    }

    /// <summary>
    /// Steps run in a fixed order: collect popup data, rebase its target rectangles on the popup's
    /// client position, then register the node with the selection session and attach the resulting
    /// target. Returns null only when the popup service returns no data.
    /// </summary>
    private async Task<PopupDetection?> PopupInformationFromNode(IUiNodeX node, IApplicationCache applicationCache, Rectangle appPosition, bool captureImage, CancellationToken token)
    {
        var popupInfo = await _popupInformationService.CollectPopupDataAsync(node, captureImage, token);
        if (popupInfo == null) return null;

        // May be null. OffsetTarget then leaves the rectangles unchanged, and Position becomes
        // null.
        var popupPosition = await _driverAsyncService.GetClientPositionAsync(node);

        // normalize popup targets - to have them relative to popup position
        popupInfo.Targets?.ForEach(t => OffsetTarget(popupPosition, t.Target));
        popupInfo.Position = popupPosition?.ToRectangleDto();

        // The popup node itself is registered as an anchor target, using the cache of the app's
        // top parent.
        var response = await _selectionSessionData.CreateAsync(
            new CreateElementRequest
            {
                IsTarget = true,
                NodeX = node,
                ElementType = UIElementType.Target,
                TargetType = TargetType.Anchor,
                ApplicationCache = applicationCache
            },
            token);
        token.ThrowIfCancellationRequested();

        // If the response is missing or its element is not ITargetAnchorable, the DTO is null but
        // the node is still recorded.
        popupInfo.PopupTarget = new PagePopupTargetInfo
        {
            PopupTarget = (response?.Created?.Element as ITargetAnchorable)?.ToTargetDto(),
            PopupTargetNodeX = node
        };

        return popupInfo;
    }

    /// <summary>
    /// Subtracts the popup's top-left corner from the target rectangle. For example, a target at
    /// (300, 250) inside a popup at Left 100, Top 50 becomes (200, 200). The rectangle is assigned
    /// back to the target after the change.
    /// </summary>
    private static void OffsetTarget(Rectangle? popupPosition, TargetAnchorableDto target)
    {
        if (!popupPosition.HasValue) return;

        var rect = target.DesignTimeRectangle;
        rect.X -= popupPosition.Value.Left;
        rect.Y -= popupPosition.Value.Top;
        target.DesignTimeRectangle = rect;
    }

    /// <summary>
    /// The cache is looked up, or added, by the top parent of the app node. Without a top parent
    /// there is no cache, and AnalyzeAsync stops.
    /// </summary>
    private async Task<IApplicationCache?> GetApplicationCacheAsync(IUiNodeX nodeX)
    {
        var topParent = await _driverAsyncService.GetTopParentAsync(nodeX);
        if (topParent == null)
            return null;

        return await _selectionSessionData.GetOrAddApplicationCacheAsync(topParent);
    }
}
