/*
 * Reports a job's recovery to Orchestrator by sending a GET to the job's issue endpoint under the
 * Orchestrator base URL, scoped by a folder id header. It returns false when the base URL, job id
 * or folder id is missing, or when the response status is not a success. The base URL is fetched
 * from the access provider once and cached on the instance without a trailing slash.
 */
using System.Diagnostics;
using System.Net.Http;
using System.Runtime.CompilerServices;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Models;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services.RuntimeAnalyze;

internal class OrchestratorNotificationService : IOrchestratorNotificationService
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ITaggedLogger _logger;
    private string? _orchestratorUrl;

    public OrchestratorNotificationService(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory)
    {
        _accessProviderService = accessProviderService;
        _httpClientFactory = httpClientFactory;
        // The logger stays null if no factory is given; both Log overloads tolerate this.
        _logger = loggerFactory?.Create<OrchestratorNotificationService>();
    }

    public async Task<bool> NotifyRecovery(ActivityRuntimeCollectedData runtimeCollectedData, CancellationToken token)
    {
        // A null result is fetched again on the next call, but an empty or whitespace URL stays
        // cached and makes every later call return false.
        if (_orchestratorUrl == null)
        {
            Log("GetOrUpdateBaseUploadUrlAsync ::: get orchestrator URL");

            _orchestratorUrl = await _accessProviderService.GetResourceUrlAsync("Orchestrator");
            _orchestratorUrl = _orchestratorUrl?.TrimEnd('/');
        }

        if (string.IsNullOrWhiteSpace(_orchestratorUrl))
            return false;

        var notificationUri = GetNotificationUri(runtimeCollectedData);

        if (string.IsNullOrWhiteSpace(notificationUri))
            return false;

        if (runtimeCollectedData.RuntimeInfo?.FolderId == null)
            return false;

        // The base URL has had its trailing '/' trimmed, and the path from GetNotificationUri
        // begins with '/', so exactly one slash joins them.
        var url = $"{_orchestratorUrl}{notificationUri}";

        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("X-UIPATH-OrganizationUnitId", runtimeCollectedData.RuntimeInfo.FolderId.ToString());
        using var httpClient = _httpClientFactory.CreateTransient(HttpClientOptions.Default);

        // Transport failures and cancellation from SendAsync propagate to the caller; only a
        // non-success status is caught, logged and turned into false.
        var response = await httpClient.SendAsync(request, token);
        try
        {
            response.EnsureSuccessStatusCode();
            return true;
        }
        catch (Exception ex)
        {
            Log(ex);
            return false;
        }
    }

    private string? GetNotificationUri(ActivityRuntimeCollectedData runtimeCollectedData)
    {
        // A blank or missing job id yields null, which the caller treats as nothing to notify.
        if (string.IsNullOrWhiteSpace(runtimeCollectedData.RuntimeInfo?.JobId))
            return null;

        return $"/api/AutopilotForRobotsData/{runtimeCollectedData.RuntimeInfo?.JobId}/issue";
    }

    /// <summary>
    /// Writes the exception to the trace at error level and to the tagged logger together with the
    /// caller's file, member and line.
    /// </summary>
    protected void Log(Exception ex, [CallerFilePath] string? filePath = "", [CallerMemberName] string? memberName = "", [CallerLineNumber] int lineNumber = 0)
    {
        ex.Trace(TraceEventType.Error);
        _logger?.Error?.Write(ex.ToString(), filePath, memberName, lineNumber);
    }

    protected void Log(string message, [CallerFilePath] string? filePath = "", [CallerMemberName] string? memberName = "", [CallerLineNumber] int lineNumber = 0)
    {
        _logger?.Debug?.Write(message, filePath, memberName, lineNumber);
    }
}
