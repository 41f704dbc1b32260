/*
 * Upload client that fetches one job write-directory URL, reuses it, and appends folder and file
 * name to it for each upload.
 */
using System;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;
internal class RuntimeMonitorDataCollectionUploadClient : RuntimeDataCollectionUploadClient
{
    public RuntimeMonitorDataCollectionUploadClient(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory) : base(accessProviderService, httpClientFactory, loggerFactory)
    { }

    protected override string GetOrchestratorRequestUrl(IDataCollectionUploadRequest request) => $"/api/SystemBuckets/jobs/{JobId}/ai-robots/writedir";

    protected override string CustomizeUploadUrl(IDataCollectionUploadRequest request, string uploadUrl)
    {
        var builder = new UriBuilder(uploadUrl);
        // Example: a returned path "/dir" with Folder "f" and FileName "n.png" becomes
        // "/dir/f/n.png". The query string is kept.
        builder.Path += $"/{request.Folder}/{request.FileName}";

        return builder.Uri.ToString();
    }
}
