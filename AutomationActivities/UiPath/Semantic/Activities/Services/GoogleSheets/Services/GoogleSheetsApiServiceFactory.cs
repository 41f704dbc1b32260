/*
 * Builds GoogleSheetsApiService instances for a spreadsheet URL and initializes them before
 * handing them out. It holds the shared dependencies and passes them to each new service, adding
 * the browser node resolved for the requested target.
 */
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Services;

internal class GoogleSheetsApiServiceFactory : IGoogleSheetsApiServiceFactory
{
    private readonly IServerConfigurationService _configurationService;
    private readonly IDriverBrowserService _driverBrowserService;
    private readonly IDriverService _driverService;
    private readonly ITaggedLoggerFactory? _factory;
    private readonly IPersistenceService _persistenceService;
    private readonly IFileSystemService _fileSystemService;
    private readonly IGoogleSheetsUserConsentService _userConsentService;

    public GoogleSheetsApiServiceFactory(IDriverService driverService,
                                         IDriverBrowserService driverBrowserService,
                                         IServerConfigurationService configurationService,
                                         IPersistenceService persistenceService,
                                         IFileSystemService fileSystemService,
                                         ITaggedLoggerFactory? factory,
                                         IGoogleSheetsUserConsentService userConsentService)
    {
        _driverService = driverService;
        _driverBrowserService = driverBrowserService;
        _configurationService = configurationService;
        _persistenceService = persistenceService;
        _fileSystemService = fileSystemService;
        _factory = factory;
        _userConsentService = userConsentService;
    }

    public async Task<IGoogleSheetsApiService?> Create(string url, IUiNodeX? targetBrowser, CancellationToken token)
    {
        // The target browser may be null. The driver service decides which browser node to use in
        // that case.
        var browserNode = _driverService.GetBrowserNode(targetBrowser);

        var service = new GoogleSheetsApiService(
            url, browserNode, _driverBrowserService, _configurationService, _persistenceService, _fileSystemService, _factory, _userConsentService);

        // A false result from Initialize, such as a missing server configuration, a null
        // credential or cancellation, makes Create return null. Sign-in failures and quota errors
        // are thrown from Initialize and pass through to the caller.
        return await service.Initialize(token) ? service : null;
    }
}
