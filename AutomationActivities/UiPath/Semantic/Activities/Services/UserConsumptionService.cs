/*
 * Reads and records the user's consumption through the semantic HTTP client. Two GET endpoints
 * return statistics and display statistics, and a POST records one consumption. Every call catches
 * its own failures, reports them to telemetry and returns a fallback value instead of throwing.
 */
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

internal class UserConsumptionService : IUserConsumptionService
{
    private readonly IHttpClient _httpClient;
    private readonly ISemanticTelemetryService _telemetryService;
    private readonly ITaggedLogger _logger;

    public UserConsumptionService(
        IHttpClientFactory clientFactory,
        ISemanticTelemetryService telemetryService, 
        ITaggedLoggerFactory loggerFactory)
    {
        _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
        _telemetryService = telemetryService;
        _logger = loggerFactory.Create<UserConsumptionService>();
    }

    public Task<UserConsumptionStatistics> GetStatsAsync(CancellationToken token) =>
        GetAsync<UserConsumptionStatistics>("consumption", token);

    public Task<UserConsumptionDisplayStatistics> GetDisplayStatsAsync(CancellationToken token) =>
        GetAsync<UserConsumptionDisplayStatistics>("consumption/display", token);

    /// <summary>
    /// Returns false rather than throwing on any failure, including cancellation through the token.
    /// </summary>
    public async Task<bool> ConsumeAsync(CancellationToken token)
    {
        try
        {
            // The POST carries no body; only the endpoint path identifies the action.
            await _httpClient.PostAsync("consumption", token);
            return true;
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
            return false;
        }
    }

    /// <summary>
    /// Shared GET helper: on any exception it returns default(T), which is null for reference
    /// types, so callers must handle a missing result.
    /// </summary>
    private async Task<T> GetAsync<T>(string endpoint, CancellationToken token)
    {
        try
        {
            var response = await _httpClient.GetAsync<T>(endpoint, token);
            // This runs inside the try, so a failure while formatting the response is also
            // reported and turns into the default value.
            _logger.Debug?.Write($"GetAsync ::: got response - {response.ToString()}");
            return response;
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
            return default;
        }
    }
}
