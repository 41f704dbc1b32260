/*
 * Queues screenshots and files for upload into a fixed runtime folder and saves them under a local
 * application-data path. The folder and job ids given to Initialize are kept and passed to each
 * upload client built by GetUploadClient. Subclasses choose the client type through
 * CreateUploadClient.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Services;

internal abstract class RuntimeDataCollectionUploadService : DataCollectionUploadService, IRuntimeDataCollectionUploadService
{
    private string _folderId;
    private string _jobId;

    protected IHttpClientFactory HttpClientFactory { get; }

    protected IAccessProviderService AccessProviderService { get; }

    protected ITaggedLoggerFactory LoggerFactory { get; }

    public RuntimeDataCollectionUploadService(IFileSystemService fileSystemService, IEnvironmentService environmentService, IHttpClientFactory httpClientFactory, IAccessProviderService accessProviderService, ITaggedLoggerFactory loggerFactory) : base(fileSystemService, environmentService, loggerFactory)
    {
        HttpClientFactory = httpClientFactory;
        AccessProviderService = accessProviderService;
        LoggerFactory = loggerFactory;
    }

    public void Initialize(string folderId, string jobId)
    {
        // The first Initialize call wins, and later ids are ignored once the base reports
        // initialized.
        if (IsInitialized)
        {
            return;
        }

        _folderId = folderId;
        _jobId = jobId;
        // The ids must be stored before the base Initialize runs, since it may build a client
        // through GetUploadClient.
        Initialize();
    }

    /// <summary>
    /// Both overloads target the folder named by the Aipfr enum value.
    /// </summary>
    public Task AddImageToQueueAsync(string fileName, Image img) => AddImageToQueueAsync(fileName, img, RuntimeDataCollectionFolder.Aipfr.ToString());

    public Task UploadFileAsync(string filePath, CancellationToken token) => UploadFileAsync(filePath, RuntimeDataCollectionFolder.Aipfr.ToString(), token);

    /// <summary>
    /// Resolves to LocalApplicationData\UiPath\ProfiledRuns\Screenshots for the current user.
    /// </summary>
    protected override string GetSaveFolderPath() => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "ProfiledRuns", "Screenshots");

    protected override IDataCollectionUploadClient GetUploadClient()
    {
        var client = CreateUploadClient();

        // A new client is built on each call. If either id is null, the client stays uninitialized
        // and its uploads return NotInitialized.
        client.Initialize(_folderId, _jobId);

        return client;
    }

    protected abstract IRuntimeDataCollectionUploadClient CreateUploadClient();
}
