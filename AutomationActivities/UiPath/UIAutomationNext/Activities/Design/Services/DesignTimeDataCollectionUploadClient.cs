using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Uploads each file to the semantic server, under its folder and name; the client is enabled from
/// the start, as the designer has no job to wait for.
/// </summary>
internal class DesignTimeDataCollectionUploadClient : DataCollectionUploadClient, IDesignTimeDataCollectionUploadClient
{
    private readonly ISemanticServerLocatorService _serverLocatorService;

    public DesignTimeDataCollectionUploadClient(ISemanticServerLocatorService serverLocatorService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory)
        : base(httpClientFactory, loggerFactory)
    {
        _serverLocatorService = serverLocatorService;
        InitializeInternal();
    }

    public Task<DataCollectionUploadStatus> UploadAsync(IDataCollectionUploadRequest request, CancellationToken token) => UploadRequestAsync(request, token);

    public async Task<string> GetStorageProviderUrlAsync()
    {
        var url = await _serverLocatorService.GetServerURLAsync();
        return url?.TrimEnd('/');
    }

    /// <summary>
    /// Returns null, and disables the client, when no server is located.
    /// </summary>
    protected override async Task<Uri> GetFileUploadUrlAsync(IDataCollectionUploadRequest request, bool refresh, CancellationToken token)
    {
        var serverUrl = await GetStorageProviderUrlAsync();
        if (string.IsNullOrEmpty(serverUrl))
        {
            Disable(DataCollectionClientDisabledReason.ClientUnsupported);
            return null;
        }

        var filePath = string.IsNullOrEmpty(request.Folder)
            ? Uri.EscapeDataString(request.FileName)
            : $"{Uri.EscapeDataString(request.Folder)}/{Uri.EscapeDataString(request.FileName)}";
        return new Uri($"{serverUrl}/{filePath}");
    }
}
