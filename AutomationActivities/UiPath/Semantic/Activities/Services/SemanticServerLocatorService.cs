/*
 * Resolves the base URL of the semantic proxy and caches some results. GetServerURLAsync picks one
 * of three sources. Outside the activities configuration and before EnableIntegratedMode, it
 * derives a proxy URL from the environment, scoped by a registry org and tenant when both exist.
 * Otherwise it asks the access provider for the semantic proxy URL. If that fails, it uses the
 * services base URL plus a fixed path, or the production proxy URL.
 */
using System.Diagnostics.CodeAnalysis;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class SemanticServerLocatorService : ISemanticServerLocatorService, IServerLocatorService
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly IUserIdentityProvider _userIdentityProvider;
    private readonly IConfigService _configService;

    private readonly IPlatformInfo _platformInfo;
    private readonly IWindowsRegistryService _windowsRegistryService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Set once by EnableIntegratedMode and never cleared; it picks the route in GetServerURLAsync
    /// and decides whether the access-provider URL is cached.
    /// </summary>
    private bool _isIntegratedMode;
    private string _cachedServerUrl;

    public SemanticServerLocatorService([NotNull] IAccessProviderService accessProviderService,
        IConfigService configService,
        ITaggedLoggerFactory loggerFactory,
        [NotNull] IPlatformInfo platformInfo,
        IUserIdentityProvider userIdentityProvider,
        [NotNull] IWindowsRegistryService windowsRegistryService)
    {
        _accessProviderService = accessProviderService;
        _configService = configService;

        _platformInfo = platformInfo;
        _userIdentityProvider = userIdentityProvider;
        _windowsRegistryService = windowsRegistryService;
        _logger = loggerFactory.Create<SemanticServerLocatorService>();
    }

    public async Task<string> GetServerURLAsync()
    {
        if (_cachedServerUrl != null)
        {
            _logger.Debug?.Write($"GetServerURLAsync :: Cached URL={_cachedServerUrl}");
            return _cachedServerUrl;
        }

        var isActivity = IsActivity();

        _logger.Debug?.Write($"GetServerURLAsync :: IsActivity={isActivity}");
        if (!isActivity && !_isIntegratedMode)
        {
            var userInfo = await _userIdentityProvider.GetUserInfoAsync();
            var generalSettings = _configService.Get().Settings;
            // A Local environment in settings wins; otherwise the logged-in environment is used,
            // falling back to settings when user info or its environment is null.
            var envName = generalSettings.Environment == EnvironmentVersion.Local ? EnvironmentVersion.Local : userInfo?.LoggedInEnvironment ?? generalSettings.Environment;
            var serverUrl = HttpClientUtils.GetProxyUrl(envName);
            var (org, tenant) = _windowsRegistryService.GetClipboardAIOrgTenant();
            // Only a URL scoped by both org and tenant is cached; without them the
            // environment-only URL is returned uncached, so the registry is read again next call.
            if (org != null && tenant != null)
            {
                serverUrl = HttpClientUtils.GetProxyUrl(envName, org, tenant);
                _cachedServerUrl = serverUrl;
            }

            _logger.Debug?.Write("GetServerURLAsync :: CAI standalone non-integrated -> " + serverUrl);
            return serverUrl;
        }

        var urlByConfigService = await TryGetSemaProxyUrlAsync();
        if (!string.IsNullOrEmpty(urlByConfigService))
        {
            if (_isIntegratedMode)
            {
                _cachedServerUrl = urlByConfigService;
            }

            _logger.Debug?.Write("GetServerURLAsync :: TryGetTenantUrlAsync -> " + urlByConfigService);
            return urlByConfigService;
        }

        // A null platform info counts as not a browser, so the flag is true unless the platform
        // reports a browser.
        var defaultToProductionForEnPremise = _platformInfo?.IsBrowser != true;

        var url = await TryGetServicesBaseUrlAsync(defaultToProductionForEnPremise);

        _logger.Debug?.Write("GetServerURLAsync :: TryGetServicesBaseUrlAsync -> " + url);

        // An empty or failed lookup falls back to production; otherwise a base X becomes
        // X/semanticproxy_/api/, and that result is never cached.
        if (string.IsNullOrEmpty(url))
        {
            url = HttpClientUtils.GetProxyUrl(EnvironmentVersion.Production);
        }
        else
        {
            url += "/semanticproxy_/api/";
        }

        _logger.Debug?.Write("GetServerURLAsync :: return -> " + url);
        return url;
    }

    /// <summary>
    /// Affects later calls only; a URL already cached from the standalone path keeps being
    /// returned.
    /// </summary>
    public void EnableIntegratedMode()
    {
        _isIntegratedMode = true;
    }

    /// <summary>
    /// Reference comparison: true only for the shared ActivitiesConfigService instance.
    /// </summary>
    private bool IsActivity()
    {
        return _configService == ActivitiesConfigService.Instance;
    }

    /// <summary>
    /// A thrown exception is logged and becomes null, so GetServerURLAsync moves on to the services
    /// base URL.
    /// </summary>
    private async Task<string> TryGetSemaProxyUrlAsync()
    {
        try
        {
            return await _accessProviderService.GetSemanticProxyUrlAsync();
        }
        catch (Exception ex)
        {
            _logger?.Exception(ex);
        }

        return null;
    }

    /// <summary>
    /// A thrown exception becomes null, which GetServerURLAsync replaces with the production proxy
    /// URL.
    /// </summary>
    private async Task<string> TryGetServicesBaseUrlAsync(bool defaultToProductionForEnPremise)
    {
        try
        {
            return await _accessProviderService.GetServicesBaseUrlAsync(defaultToProductionForEnPremise);
        }
        catch (Exception ex)
        {
            _logger?.Exception(ex);
        }

        return null;
    }
}
