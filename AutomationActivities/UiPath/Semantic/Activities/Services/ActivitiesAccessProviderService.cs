/*
 * Supplies the access token string and the user info from one cached JWT. A new token is fetched
 * from the access provider only when a refresh is requested or the cached one needs it. Both
 * public methods share the cache, and any failure yields null instead of an exception.
 */
using System;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class ActivitiesAccessProviderService : IActivitiesAccessProviderService
{
    private readonly IAccessProviderService _accessProviderService;
    private readonly ITaggedLogger _logger;
    /// <summary>
    /// Last token fetched; starts null and is replaced only when a non-null token arrives, so a
    /// failed fetch keeps the previous value.
    /// </summary>
    private JwtTokenData _cachedToken;

    public ActivitiesAccessProviderService(IAccessProviderService accessProviderService, ITaggedLoggerFactory loggerFactory)
    {
        _accessProviderService = accessProviderService;
        _logger = loggerFactory.Create<ActivitiesAccessProviderService>();
    }

    public async Task<string> GetAccessTokenAsync(bool refresh) => (await GetAccessTokenInternalAsync(refresh))?.Token?.Value;

    public async Task<UserInfo> GetUserInfoAsync(bool refresh) => (await GetAccessTokenInternalAsync(refresh))?.UserInfo;

    private async Task<JwtTokenData> GetAccessTokenInternalAsync(bool refresh)
    {
        try
        {
            // Also covers a null provider; nothing is fetched before it is initialised.
            if (_accessProviderService?.IsInitialized != true)
            {
                return null;
            }

            if (!refresh && !_cachedToken.IsRefreshRequired())
            {
                return _cachedToken;
            }

            var accessToken = await _accessProviderService.GetAiFabricAccessTokenAsync(true);
            if (accessToken == null)
            {
                return null;
            }

            _cachedToken = JwtTokenData.Create(accessToken);

            return _cachedToken;
        }
        catch (Exception e)
        {
            _logger?.Exception(e);

            return null;
        }
    }
}
