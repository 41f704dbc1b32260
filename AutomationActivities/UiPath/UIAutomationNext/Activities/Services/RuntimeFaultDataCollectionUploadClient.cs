/*
 * Upload client that asks the service for a single-use write URL per file, keyed by job id and
 * file name.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class RuntimeFaultDataCollectionUploadClient : RuntimeDataCollectionUploadClient
{
    public RuntimeFaultDataCollectionUploadClient(IAccessProviderService accessProviderService, IHttpClientFactory httpClientFactory, ITaggedLoggerFactory loggerFactory) : base(accessProviderService, httpClientFactory, loggerFactory)
    { }

    protected override string GetOrchestratorRequestUrl(IDataCollectionUploadRequest request)
    {
        // Example: Folder "a" and FileName "b.png" give "a%2Fb.png", an encoded slash kept inside
        // the fileName query value.
        var filePath = request.Folder.IsNullOrEmpty() ? request.FileName : $"{request.Folder}%2F{request.FileName}";
        return $"/api/AutopilotForRobotsData/{JobId}/write?fileName={filePath}";
    }

    /// <summary>
    /// Each write URL is file-specific, so it is fetched anew for every upload.
    /// </summary>
    protected override bool CanReuseUploadUrl => false;
}
