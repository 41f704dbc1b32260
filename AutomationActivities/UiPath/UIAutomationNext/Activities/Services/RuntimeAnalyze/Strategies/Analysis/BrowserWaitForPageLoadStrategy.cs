/*
 * Reports a page in the target browser that has not finished loading. AnalyzeAsync reloads the
 * config and checks that the strategy is enabled, that a target app node exists and that the app
 * is a browser. It then takes the browser node and asks IsNodeReady. Only a not-ready result
 * produces an analysis, holding a single WaitForPageLoadDetection. GenerateExceptionFromDetection
 * always returns null, so this strategy adds detections but never builds an exception.
 */
namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Strategies.Analysis;

using Configs;
using Configs.Strategies;
using Contracts;
using Models;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Exceptions;
using UiPath.UIAutomationNext.Logger;

[Guid("071452DE-8494-46C0-80D3-85735D9A215E")]
internal class BrowserWaitForPageLoadStrategy(
    IDriverService driverService,
    IDriverAsyncService driverAsyncService,
    IRuntimeAnalyzerConfigService configService,
    ITaggedLoggerFactory loggerFactory) : IFaultAnalyzer
{
    private readonly IDriverService _driverService = driverService;
    private readonly IDriverAsyncService _driverAsyncService = driverAsyncService;
    private readonly IRuntimeAnalyzerConfigService _configService = configService;
    private readonly ITaggedLogger _logger = loggerFactory.Create<BrowserWaitForPageLoadStrategy>();
    /// <summary>
    /// AnalyzeAsync replaces this at the start of every call, and IsNodeReady reads ReadyState from
    /// it, so IsNodeReady must run after that assignment.
    /// </summary>
    private BrowserWaitForPageLoadStrategyConfig _config = new();

    public async Task<Models.AnalysisInformation?> AnalyzeAsync(
        ActivityRuntimeTargetContext runtimeData,
        CollectDataSettings settings,
        CancellationToken token)
    {
        _logger.Debug?.Write("Analyzing for BrowserWaitForPageLoadStrategy");
        _config = (await _configService.GetAIRobotConfig()).GetStrategyConfig<BrowserWaitForPageLoadStrategyConfig>();

        if (!_config.Enabled)
        {
            _logger.Debug?.Write("Strategy is disabled from config");
            return null;
        }

        if (runtimeData.TargetAppNode == null)
        {
            _logger.Debug?.Write("Target app node is null");
            return null;
        }

        var isBrowser = await _driverAsyncService.IsBrowserAsync(runtimeData.TargetAppNode);
        _logger.Debug?.Write($"IsBrowser: {isBrowser}");
        if (!isBrowser)
        {
            return null; // only web apps
        }

        // The browser node may be null; IsNodeReady treats null as ready, so that case yields no
        // detection.
        var browserNode = await _driverAsyncService.GetBrowserNodeAsync(runtimeData.TargetAppNode);
        var isNodeReady = await IsNodeReady(browserNode, token);
        if (!isNodeReady)
        {
            return new Models.AnalysisInformation(this)
            {
                Detections = [
                    new WaitForPageLoadDetection()
                ]
            };
        }

        return null;
    }

    public UiAutomationException? GenerateExceptionFromDetection(IEnumerable<Models.DetectionBase> detections,
        Exception? initialException, CancellationToken token)
    {
        return null;
    }

    /// <summary>
    /// Readiness is decided in three steps: a null node counts as ready; a ready-state attribute
    /// equal to "1" counts as ready without waiting; otherwise the method waits, and a non-null
    /// wait result counts as ready.
    /// </summary>
    private async Task<bool> IsNodeReady(IUiNodeX? node, CancellationToken token)
    {
        if (node == null)
        {
            _logger.Debug?.Write("Node is null");
            return true;
        }
        // The attribute name comes from the config's ReadyState. The value is compared as the
        // string "1", so any other value, including null, leads to the wait. The token is wrapped
        // as a TimeoutToken so the read can be cancelled.
        if ((await _driverService.GetAttributeAsync(node, UiNodeAttribute.From(_config.ReadyState), false, TimeoutToken.FromCancellationToken(token)))?.ToString() == "1")
        {
            _logger.Debug?.Write("Node is ready before waiting");
            return true;
        }
        _logger.Debug?.Write("Node is not ready, waiting...");
        // The wait receives only the node. A null result is the one case that reports the page as
        // not loaded.
        var result = await _driverAsyncService.GetWaitForReadyNodeAsync(node);
        if (result != null)
        {
            _logger.Debug?.Write("Node is now ready");
            return true;
        }
        _logger.Debug?.Write("Node is not stable");
        return false;
    }
}
