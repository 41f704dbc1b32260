/*
 * Opens a job's autopilot or video side panel in Orchestrator in the default system browser.
 * Handle first reads the Orchestrator URL from the summary's execution info; when it is missing it
 * logs a warning and stops, whatever the message type. Otherwise the message type picks which
 * panel URL is built, and other types complete without action. Both URL builders go through
 * OpenBrowser.
 */
using System;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Shared.Activities.Design.Communication;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages;

namespace UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;
internal class OpenInOrchestratorMessageHandler : IMessageHandler
{
    private readonly IDriverBrowserService _driverBrowserService;
    private readonly ITaggedLogger _logger;

    public OpenInOrchestratorMessageHandler(IDriverBrowserService driverBrowserService, ITaggedLoggerFactory loggerFactory)
    {
        _driverBrowserService = driverBrowserService;
        _logger = loggerFactory.Create<OpenInOrchestratorMessageHandler>();
    }

    public Task Handle(RecoverySummaryCollection summary, string loadedContentFile, ActivityRuntimeCollectedData collectedData, IBaseMessage message, ICommunication communication)
    {
        var orchestratorUrl = summary?.Information?.OrchestratorUrl;

        if (string.IsNullOrWhiteSpace(orchestratorUrl))
        {
            _logger?.Warning?.Write("Cannot open in Orchestrator, since the required Orchestrator URL is missing from the collected data.");

            return Task.CompletedTask;
        }

        // Backslashes are stripped from both ends, then slashes, so a base such as "{base}/"
        // becomes "{base}" and the "/jobs" suffix added later does not produce a double slash.
        var cleanOrUrl = orchestratorUrl.Trim('\\').Trim('/');

        return message switch
        {
            Messages.OpenJobInOrchestrator => OpenJobInOrchestrator(cleanOrUrl, summary.Information),
            Messages.OpenVideoRecording => OpenVideoRecording(cleanOrUrl, summary.Information),
            _ => Task.CompletedTask,
        };
    }

    private async Task OpenJobInOrchestrator(string cleanOrUrl, ExecutionInfo runtimeInfo)
    {
        // With JobId 42 and FolderId 7 this yields
        // {base}/jobs(sidepanel:sidepanel/jobs/42/autopilot)?fid=7&isExpanded=true; the ids are
        // inserted as they are, without URL encoding.
        var autopilotPanelUrl = $"{cleanOrUrl}/jobs(sidepanel:sidepanel/jobs/{runtimeInfo.JobId}/autopilot)?fid={runtimeInfo.FolderId}&isExpanded=true";

        await OpenBrowser(autopilotPanelUrl);
    }

    private async Task OpenVideoRecording(string cleanOrUrl, ExecutionInfo runtimeInfo)
    {
        var videoPanelUrl = $"{cleanOrUrl}/jobs(sidepanel:sidepanel/jobs/{runtimeInfo.JobId}/video)?fid={runtimeInfo.FolderId}&isExpanded=true";

        await OpenBrowser(videoPanelUrl);
    }

    /// <summary>
    /// Returns false and logs an error when the browser service returns null; any non-null response
    /// counts as success.
    /// </summary>
    private async Task<bool> OpenBrowser(string videoPanelUrl)
    {
        _logger?.Info?.Write($"Open URL link: '{videoPanelUrl}'");

        var openBrowserResult = await _driverBrowserService.OpenBrowserAsync(new UiPath.UIAutomationNext.Models.OpenBrowserRequest
        {
            Timeout = 1,
            Url = videoPanelUrl,
            BrowserType = UiPath.UIAutomationNext.Activities.DefaultSystemBrowser.BrowserType,
            BrowserFlags = UiPath.UIAutomationNext.Enums.NBrowserFlags.NBF_SWITCH_WINDOW
        });

        if (openBrowserResult == null)
        {
            _logger?.Error?.Write($"Error opening browser URL");

            return false;
        }

        return true;
    }
}
