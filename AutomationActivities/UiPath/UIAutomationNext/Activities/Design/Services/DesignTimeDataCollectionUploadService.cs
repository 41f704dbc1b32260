using System;
using System.IO;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The designer's upload queue: files wait under LocalApplicationData\UiPath\DesignTimeData and go
/// to the semantic server through a <see cref="DesignTimeDataCollectionUploadClient"/>.
/// </summary>
internal class DesignTimeDataCollectionUploadService : DataCollectionUploadService, IDesignTimeDataCollectionUploadService
{
    private readonly ISemanticServerLocatorService _serverLocatorService;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IAccessProviderService _accessProviderService;
    private readonly IProjectSettingsService _projectSettingsService;
    private readonly ITaggedLoggerFactory _loggerFactory;

    public DesignTimeDataCollectionUploadService(ISemanticServerLocatorService serverLocatorService, IHttpClientFactory httpClientFactory,
        IFileSystemService fileSystemService, IAccessProviderService accessProviderService, IProjectSettingsService projectSettingsService,
        IEnvironmentService environmentService, ITaggedLoggerFactory loggerFactory)
        : base(fileSystemService, environmentService, loggerFactory)
    {
        _serverLocatorService = serverLocatorService;
        _httpClientFactory = httpClientFactory;
        _accessProviderService = accessProviderService;
        _projectSettingsService = projectSettingsService;
        _loggerFactory = loggerFactory;
    }

    public async Task<bool> InitializeAsync()
    {
        // Once initialized, later calls return true without checking settings or login again.
        if (IsInitialized)
        {
            return true;
        }

        // Both screenshot capture in the project settings and a signed-in user are required;
        // otherwise nothing initializes and a later call checks again.
        if (!_projectSettingsService.IsScreenshotCaptureEnabled() || !await _accessProviderService.IsLoggedInAsync())
        {
            return false;
        }

        Initialize();
        // Initialize may still leave the service uninitialized, so its state is reported rather
        // than assumed.
        return IsInitialized;
    }

    /// <summary>
    /// A new client is built from the same locator, HTTP factory and logger factory on each call.
    /// </summary>
    protected override IDataCollectionUploadClient GetUploadClient() => new DesignTimeDataCollectionUploadClient(_serverLocatorService, _httpClientFactory, _loggerFactory);

    /// <summary>
    /// The queue folder is per user, under LocalApplicationData.
    /// </summary>
    protected override string GetSaveFolderPath() => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UiPath", "DesignTimeData");
}
