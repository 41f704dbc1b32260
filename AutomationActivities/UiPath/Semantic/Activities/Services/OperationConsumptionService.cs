/*
 * Starts, checks and consumes metered operations for a semantic feature through a remote operation
 * API. Each call maps the feature to an operation type, serializes a small request record to JSON
 * and posts it with the HTTP client that the factory builds for the semantic options. Failures are
 * not propagated: every caught exception goes to telemetry and is translated into a
 * ConsumptionResult by GetConsumptionErrorType. Starting and checking first require a logged-in
 * access provider, but consuming does not check login.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

internal class OperationConsumptionService : IOperationConsumptionService
{
    private readonly IHttpClient _httpClient;
    private readonly IAccessProviderService _accessProviderService;
    private readonly ISemanticTelemetryService _telemetryService;

    public OperationConsumptionService(
        IHttpClientFactory httpClientFactory,
        ISemanticTelemetryService telemetryService,
        IAccessProviderService accessProviderService)
    {
        _telemetryService = telemetryService;
        _accessProviderService = accessProviderService;
        _httpClient = httpClientFactory.Get(HttpClientOptions.Semantic);
    }

    public async Task<StartOperationResult> StartOperationAsync(
        SemanticFeature feature,
        string? lastOperationId,
        CancellationToken token)
    {
        try
        {
            // When the user is not logged in, the method returns NotLoggedInError without making
            // any HTTP request.
            if (!await _accessProviderService.IsLoggedInAsync())
            {
                return StartOperationResult.Fail(ConsumptionResult.NotLoggedInError);
            }

            var operationType = feature.ToOperationType();
            var request = JsonConvert.SerializeObject(new StartOperationRequest
            {
                Type = operationType,
                PreviousOperationId = lastOperationId
            });
            
            var response = await _httpClient.PostJsonAsync(request, "operation/start", token);
            var content = await response.Content.ReadAsStringAsync();
            // A blank or missing OperationId gives Unknown. If the body deserializes to null,
            // reading OperationId throws; the catch block below then reports that exception and
            // maps it to Unknown.
            var result = JsonConvert.DeserializeObject<StartOperationResponse>(content);
            if (string.IsNullOrWhiteSpace(result.OperationId))
            {
                return StartOperationResult.Fail(ConsumptionResult.Unknown);
            }

            return StartOperationResult.Success(result.OperationId);
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
            return StartOperationResult.Fail(GetConsumptionErrorType(ex));
        }
    }

    public async Task<ConsumptionResult> ConsumeOperationAsync(
        SemanticFeature feature,
        string operationId,
        CancellationToken token)
    {
        try
        {
            var operationType = feature.ToOperationType();
            var request = JsonConvert.SerializeObject(new ConsumeOperationRequest
            {
                Type = operationType,
                OperationId = operationId
            });
            
            // The response body is not read, so success here only means that the post completed
            // without throwing.
            await _httpClient.PostJsonAsync(request, "operation/consume", token);
            return ConsumptionResult.Success;
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
            return GetConsumptionErrorType(ex);
        }
    }

    public async Task<ConsumptionResult> CanConsumeOperationAsync(
        SemanticFeature feature,
        string operationId,
        CancellationToken token)
    {
        try
        {
            if (!await _accessProviderService.IsLoggedInAsync())
            {
                return ConsumptionResult.NotLoggedInError;
            }

            var operationType = feature.ToOperationType();
            var request = JsonConvert.SerializeObject(new CheckOperationRequest
            {
                Type = operationType,
                OperationId = operationId
            });
            
            // As with consuming, any response that does not throw is treated as permission to
            // consume.
            await _httpClient.PostJsonAsync(request, "operation/check", token);
            return ConsumptionResult.Success;
        }
        catch (Exception ex)
        {
            _telemetryService.SendException(ex);
            return GetConsumptionErrorType(ex);
        }
    }

    /// <summary>
    /// Maps an exception type to a result. For example, an HttpRequestException gives
    /// ConsumptionError, while a TaskCanceledException raised by cancellation matches neither check
    /// and gives Unknown.
    /// </summary>
    private static ConsumptionResult GetConsumptionErrorType(Exception ex)
    {
        if (ex is UnavailableNetworkException)
        {
            return ConsumptionResult.NetworkError;
        }

        if (ex is HttpRequestException)
        {
            return ConsumptionResult.ConsumptionError;
        }

        return ConsumptionResult.Unknown;
    }

    #region Contracts
    /// <summary>
    /// The request records use JsonProperty to get camelCase wire names. StartOperationResponse has
    /// no attributes and relies on Newtonsoft's case-insensitive property matching when it is
    /// deserialized.
    /// </summary>
    private record StartOperationRequest
    {
        [JsonProperty("type")]
        public string Type { get; init; }
        
        [JsonProperty("previousOperationId")]
        public string PreviousOperationId { get; init; }
    }
    
    private record StartOperationResponse
    {
        public string OperationId { get; init; }
    }

    private record CheckOperationRequest
    {
        [JsonProperty("type")]
        public string Type { get; init; }
        
        [JsonProperty("operationId")]
        public string OperationId { get; init; }
    }

    private record ConsumeOperationRequest
    {
        [JsonProperty("type")]
        public string Type { get; init; }
        
        [JsonProperty("operationId")]
        public string OperationId { get; init; }
    }
    #endregion
}
