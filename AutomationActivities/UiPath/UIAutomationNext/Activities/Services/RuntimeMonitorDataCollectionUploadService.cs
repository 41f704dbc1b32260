/*
 * Upload service whose clients reuse one job write-directory URL through
 * RuntimeMonitorDataCollectionUploadClient.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class RuntimeMonitorDataCollectionUploadService : RuntimeDataCollectionUploadService, IRuntimeMonitorDataCollectionUploadService
{
    public RuntimeMonitorDataCollectionUploadService(IFileSystemService fileSystemService, IEnvironmentService environmentService, IHttpClientFactory httpClientFactory, IAccessProviderService accessProviderService, ITaggedLoggerFactory loggerFactory) :
        base(fileSystemService, environmentService, httpClientFactory, accessProviderService, loggerFactory)
    { }

    /// <summary>
    /// The protected dependencies from the base are passed on, and the base then calls Initialize
    /// on the client.
    /// </summary>
    protected override IRuntimeDataCollectionUploadClient CreateUploadClient() => new RuntimeMonitorDataCollectionUploadClient(AccessProviderService, HttpClientFactory, LoggerFactory);

}
