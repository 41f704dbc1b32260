/*
 * Reads and writes the user's marketing consent, keeping two local user-settings flags in step
 * with the accountConfiguration endpoint: the consent value, and whether the server has confirmed
 * that value. Reads ask the server only after a value has been confirmed, and any failure falls
 * back to the local value. Writes always end by saving the requested value locally, marking it
 * confirmed only when the server echoes it back.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class AccountConfigurationService : IAccountConfigurationService
{
    private readonly IHttpClient _httpClient;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly IUserIdentityProvider _userIdentityProvider;
    private readonly IUserSettingsProvider _userSettingsProvider;

    public AccountConfigurationService(
        IHttpClientFactory clientFactory,
        ISemanticTelemetryService telemetryService,
        IUserIdentityProvider userIdentityProvider,
        IUserSettingsProvider userSettingsProvider)
    {
        // The client is taken from the factory once and shared by the GET and PUT calls.
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _telemetryService = telemetryService;
        _userIdentityProvider = userIdentityProvider;
        _userSettingsProvider = userSettingsProvider;
    }

    public async Task<bool> GetMarketingConsentAsync(CancellationToken token)
    {
        var consentFromUserSettings = _userSettingsProvider.UserSettings.MarketingConsentEnabled;

        // Until the server has confirmed a value, the local choice is the only one that counts, so
        // no request is made.
        if (!_userSettingsProvider.UserSettings.MarketingConsentSent)
        {
            return consentFromUserSettings;
        }

        try
        {
            // With no user info the request is skipped and the local value returned; only the HTTP
            // call below uses the caller's token.
            var userInfo = await _userIdentityProvider.GetUserInfoAsync(CancellationToken.None, false);
            if (userInfo == null)
            {
                return consentFromUserSettings;
            }

            var response = await _httpClient.GetAsync<Response>("accountConfiguration", token);
            // A null response falls back to the local value.
            return response?.MarketingConsent ?? consentFromUserSettings;
        }
        catch (Exception e)
        {
            _telemetryService.SendException(e);
            return consentFromUserSettings;
        }
    }

    public async Task SetMarketingConsentAsync(bool consent, CancellationToken token)
    {
        // Stays false unless the server echoes the requested value; an early return or an
        // exception leaves it false.
        var marketingConsentSent = false;

        try
        {
            var userInfo = await _userIdentityProvider.GetUserInfoAsync(CancellationToken.None, false);
            if (userInfo == null)
            {
                return;
            }

            var body = new { marketingConsent = consent }.ToJson();
            var jsonResult = await (await _httpClient.PutJsonAsync(body, "accountConfiguration", token)).Content.ReadAsStringAsync();
            var newAccountConfiguration = JsonConvert.DeserializeObject<Response>(jsonResult);
            // Example: requesting true and getting back marketingConsent false stores
            // Enabled=true, Sent=false, so a later UpdateMarketingConsentAsync sends it again.
            marketingConsentSent = newAccountConfiguration != null && newAccountConfiguration.MarketingConsent == consent;
        }
        catch (Exception e)
        {
            await _telemetryService.SendExceptionAsync(e);
        }
        finally
        {
            // Runs on every exit, including the early return when there is no user info, so the
            // requested consent is always saved locally even when it never reached the server.
            await UpdateMarketingConsentInUserSettingsAsync(consent, marketingConsentSent);
        }
    }

    /// <summary>
    /// Sends the locally stored consent only while it is unconfirmed; once the server has confirmed
    /// it, this does nothing.
    /// </summary>
    public async Task UpdateMarketingConsentAsync(CancellationToken cancellationToken)
    {
        if (_userSettingsProvider.UserSettings.MarketingConsentSent)
        {
            return;
        }

        await SetMarketingConsentAsync(_userSettingsProvider.UserSettings.MarketingConsentEnabled, cancellationToken);
    }

    private async Task UpdateMarketingConsentInUserSettingsAsync(bool marketingConsentEnabled, bool marketingConsentSent)
    {
        // Writes only when either flag differs, so an unchanged state causes no settings update.
        if (marketingConsentEnabled != _userSettingsProvider.UserSettings.MarketingConsentEnabled ||
            marketingConsentSent != _userSettingsProvider.UserSettings.MarketingConsentSent)
        {
            await _userSettingsProvider.UpdateAsync((UserSettings s) =>
            {
                s.MarketingConsentEnabled = marketingConsentEnabled;
                s.MarketingConsentSent = marketingConsentSent;
            });
        }
    }

    /// <summary>
    /// Shape of the accountConfiguration JSON; only MarketingConsent is read here.
    /// </summary>
    private record Response
    {
        public string UserId { get; init; }

        public bool MarketingConsent { get; init; }

        public string LastUpdatedAtUTC { get; init; }
    }
}
