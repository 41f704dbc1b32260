/*
 * Gets a per-job upload URL from a remote service and hands it to the base upload client, which
 * does the transfer. Initialize stores the folder and job ids, and UploadAsync refuses with
 * NotInitialized until both are set. When the base class asks for a URL,
 * GetOrUpdateBaseUploadUrlAsync looks up the service base URL once through the access provider. It
 * then sends a GET to a path chosen by the subclass and keeps the returned endpoint, whose headers
 * EnsureHeaders copies onto each upload request. Subclasses decide the request path, whether an
 * endpoint may be reused, and how the returned URL is extended per file.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Orchestrator.Models;

namespace UiPath.UIAutomationNext.Activities.Services;

internal abstract class RuntimeDataCollectionUploadClient : DataCollectionUploadClient, IRuntimeDataCollectionUploadClient
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly IHttpClientFactory _httpClientFactory;

    /// <summary>
    /// Last endpoint returned by the service; read by the cache check and by EnsureHeaders. It is
    /// only assigned when CanReuseUploadUrl is true.
    /// </summary>
    private SystemBucketFileOperationDto _dataCollectionEndpoint;
    /// <summary>
    /// Base service URL with no trailing slash. It is fetched at most once while it stays non-null.
    /// </summary>
    private string _orchestratorUrl;

    protected string FolderId { get; private set; }

    protected string JobId { get; private set; }

    protected RuntimeDataCollectionUploadClient(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory) : base(httpClientFactory, loggerFactory)
    {
        _accessProviderService = accessProviderService;
        _httpClientFactory = httpClientFactory;
    }

    public void Initialize(string folderId, string jobId)
    {
        // Either id null leaves the client uninitialized and InitializeInternal is not called.
        // Empty strings pass this check.
        if (folderId == null || jobId == null)
        {
            Log($"Initialize FAILED for folderId: {folderId}, jobId: {jobId}");
            return;
        }
        FolderId = folderId;
        JobId = jobId;
        InitializeInternal();
        Log($"Initialized OK with folderId: {folderId}, jobId: {jobId}");
    }

    public async Task<DataCollectionUploadStatus> UploadAsync(IDataCollectionUploadRequest request, CancellationToken token)
    {
        // Guards against use before a successful Initialize, so no URL lookup runs without a
        // folder header and job id.
        if (FolderId == null || JobId == null)
        {
            Log("UploadAsync ::: NotInitialized");
            return DataCollectionUploadStatus.NotInitialized;
        }

        return await UploadRequestAsync(request, token);
    }

    public async Task<string> GetStorageProviderUrlAsync()
    {
        var url = await _accessProviderService.GetResourceUrlAsync("Orchestrator");
        return url?.TrimEnd('/');
    }

    /// <summary>
    /// Subclass path, relative to the base service URL, that returns the upload endpoint. A leading
    /// slash is optional because it is trimmed.
    /// </summary>
    protected abstract string GetOrchestratorRequestUrl(IDataCollectionUploadRequest request);

    /// <summary>
    /// Hook for appending per-file parts to the returned URL. By default the URL is used unchanged.
    /// </summary>
    protected virtual string CustomizeUploadUrl(IDataCollectionUploadRequest request, string uploadUrl) => uploadUrl;

    /// <summary>
    /// When false, every upload fetches a fresh endpoint and nothing is cached.
    /// </summary>
    protected virtual bool CanReuseUploadUrl => true;

    protected override async Task<Uri> GetFileUploadUrlAsync(IDataCollectionUploadRequest request, bool refresh, CancellationToken token)
    {
        var baseUrl = await GetOrUpdateBaseUploadUrlAsync(request, refresh, token);

        if (baseUrl == null)
        {
            // If there is an error getting the url, just disable the service.
            Disable(DataCollectionClientDisabledReason.UnexpectedError);
            return null;
        }

        // The customized string is parsed into a Uri. A malformed string throws here rather than
        // returning null.
        return new UriBuilder(CustomizeUploadUrl(request, baseUrl)).Uri;
    }

    protected override void EnsureHeaders(HttpRequestMessage request)
    {
        var headers = _dataCollectionEndpoint?.HeadersDto;
        // Keys and Values are paired by position. When no endpoint is stored, no extra headers are
        // added, and the base headers are still applied.
        headers?.Keys?.ForEachWithIndex((key, idx) => request.Headers.Add(key, headers.Values[idx]));

        base.EnsureHeaders(request);
    }

    protected async Task<string> GetOrUpdateBaseUploadUrlAsync(IDataCollectionUploadRequest request, bool refresh, CancellationToken token)
    {
        // The cached URL is used only if one exists, the caller did not ask for a refresh, and
        // reuse is allowed.
        if (_dataCollectionEndpoint?.Uri != null && !refresh && CanReuseUploadUrl)
        {
            Log("GetOrUpdateBaseUploadUrlAsync ::: return cached");
            return _dataCollectionEndpoint.Uri;
        }

        // A null result is not remembered, so the next call asks the access provider again.
        if (_orchestratorUrl == null)
        {
            Log("GetOrUpdateBaseUploadUrlAsync ::: get orchestrator URL");
            _orchestratorUrl = await GetStorageProviderUrlAsync();
        }

        if (_orchestratorUrl == null)
        {
            Log("GetOrUpdateBaseUploadUrlAsync ::: FAILED to get orchestrator URL");
            // The orchestrator url isn't coming back, no retry.
            Disable(DataCollectionClientDisabledReason.ClientUnsupported);
            return null;
        }

        var orchestratorRequestUrl = GetOrchestratorRequestUrl(request);

        // Example: base B and path "/api/x" become "api/x" and then "B/api/x".
        orchestratorRequestUrl = orchestratorRequestUrl.TrimStart('/');
        var fullRequestUrl = $"{_orchestratorUrl}/{orchestratorRequestUrl}";
        var requestMessage = new HttpRequestMessage(HttpMethod.Get, fullRequestUrl);
        // FolderId goes in the organization-unit header so the service resolves the job within
        // that folder.
        requestMessage.Headers.Add("X-UIPATH-OrganizationUnitId", FolderId);

        requestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

        Log("GetOrUpdateBaseUploadUrlAsync ::: get writeDir URL from orchestrator");

        // The transient client is disposed when the method returns, after the response has been
        // read.
        using var client = _httpClientFactory.CreateTransient(HttpClientOptions.Default);
        var response = await client.SendAsync(requestMessage, token);

        try
        {
            // A non-success status throws here and is handled by the catch below, which disables
            // the client.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync(token);

            var dto = content.ToObject<SystemBucketFileOperationDto>();
            if (dto == null || string.IsNullOrWhiteSpace(dto?.Uri))
            {
                Log($"GetOrUpdateBaseUploadUrlAsync ::: FAILED to get upload URL with status code {response.StatusCode} - URI is empty");
            }

            // With reuse off, the endpoint is returned without being stored, so the next upload
            // triggers a new request.
            if (!CanReuseUploadUrl)
            {
                return dto.Uri;
            }

            // Storing the whole DTO, not just the Uri, keeps its headers for EnsureHeaders on
            // later uploads.
            _dataCollectionEndpoint = dto;

            return _dataCollectionEndpoint?.Uri;
        }
        catch (Exception ex)
        {
            Log($"GetOrUpdateBaseUploadUrlAsync ::: FAILED to get upload URL with status code {response.StatusCode}");

            // When the status was a success, the failure came from reading or converting the body,
            // so the exception itself is logged.
            if (response.IsSuccessStatusCode)
            {
                Log(ex);
            }

            // Requesting the URL failed, retry until we get it.
            Disable(DataCollectionClientDisabledReason.UnexpectedError, $"FAILED to get upload URL with status code {response.StatusCode}", ex);

            // A null here also makes GetFileUploadUrlAsync disable the client with
            // UnexpectedError.
            return null;
        }
    }
}
