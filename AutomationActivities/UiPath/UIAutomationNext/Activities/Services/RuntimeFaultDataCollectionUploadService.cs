/*
 * Upload service whose clients request a separate write URL per file through
 * RuntimeFaultDataCollectionUploadClient, using the shared folder, job and service dependencies.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;

internal class RuntimeFaultDataCollectionUploadService : RuntimeDataCollectionUploadService, IRuntimeAIRDataCollectionUploadService
{
    public RuntimeFaultDataCollectionUploadService(IFileSystemService fileSystemService, IEnvironmentService environmentService, IHttpClientFactory httpClientFactory, IAccessProviderService accessProviderService, ITaggedLoggerFactory loggerFactory) :
        base(fileSystemService, environmentService, httpClientFactory, accessProviderService, loggerFactory)
    { }

    /// <summary>
    /// The protected dependencies from the base are passed on, and the base then calls Initialize
    /// on the client.
    /// </summary>
    protected override IRuntimeDataCollectionUploadClient CreateUploadClient() => new RuntimeFaultDataCollectionUploadClient(AccessProviderService, HttpClientFactory, LoggerFactory);

}
