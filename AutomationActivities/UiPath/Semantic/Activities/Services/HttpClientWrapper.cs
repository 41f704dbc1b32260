/*
 * Wraps an HttpClient so that each send can resolve relative URIs, add contextual headers, enforce
 * a caller timeout and translate network failures. SendAsync first resolves a relative URI against
 * the URL from ServerLocatorService, then adds headers from ContextService that the request lacks,
 * records the URI, and races the send against the timeout. Network failures surface as
 * UnavailableNetworkException, and other exceptions are rethrown. Both services are optional and
 * init-only, so they can only be assigned in an object initializer; when null, their step is
 * skipped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.Semantic.Activities.Exceptions;

namespace UiPath.Semantic.Activities.Services;

internal class HttpClientWrapper : IHttpClient, IHttpClientDefaultHeaders
{
    private readonly HttpClient _client;
    private readonly ITaggedLogger _logger;

    public HttpClientWrapper(HttpClient client, ITaggedLoggerFactory loggerFactory)
    {
        _client = client;
        _logger = loggerFactory.Create<HttpClientWrapper>();
    }
    public IServerLocatorService ServerLocatorService { get; init; }
    public IOperationContextService ContextService { get; init; }

    public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
    {
        // A timeout of -1 skips the wrapper's own race, leaving only the HttpClient's Timeout in
        // force.
        return SendAsync(request, -1, token);
    }

    public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, int timeout, CancellationToken cancellationToken)
    {
        // Only relative URIs are rewritten. Per Uri combination rules, a base URL without a
        // trailing slash has its last segment replaced rather than extended.
        if (ServerLocatorService is not null && request.RequestUri is not null && !request.RequestUri.IsAbsoluteUri)
        {
            var baseUrl = await ServerLocatorService.GetServerURLAsync();
            _logger.Debug?.Write($"SendAsync ::: semantic server url = {baseUrl}");
            var absoluteServerUrl = new Uri(baseUrl);
            request.RequestUri = new Uri(absoluteServerUrl, request.RequestUri);
        }

        _logger.Debug?.Write($"SendAsync ::: START request uri = {request.RequestUri?.AbsoluteUri}");
        try
        {
            if (ContextService is not null)
            {
                AddContextualHeaders(request);
            }
            
            EventCounters.TrackUri(request?.RequestUri);

            // The request starts here, before the race, so it is already in flight while the delay
            // runs.
            var requestTask = _client.SendAsync(request, cancellationToken);

            if (timeout > 0)
            {
                // Task.Delay takes milliseconds, so a timeout of 5000 gives the request five
                // seconds before the exception.
                var firstCompletedTask = await Task.WhenAny(requestTask, Task.Delay(timeout));
                if (firstCompletedTask != requestTask)
                {
                    _logger.Debug?.Write($"SendAsync ::: END request uri = {request.RequestUri?.AbsoluteUri} TIMEOUT reached");
                    // This throw happens inside the try block, so the catch below logs it and
                    // checks it for network causes before it propagates.
                    throw new HttpRequestTimeoutException(timeout);
                }
            }
            
            var response = await requestTask;

            // Error statuses are only logged and the response is still returned, so callers must
            // inspect the status themselves.
            if (response.IsSuccessStatusCode)
            {
                _logger.Debug?.Write(
                    $"SendAsync ::: END with status=[{response.StatusCode}] for request uri = {request.RequestUri?.AbsoluteUri}");
            }
            else
            {
                _logger.Error?.Write(
                    $"SendAsync ::: END with status=[{response.StatusCode}] for request uri = {request.RequestUri?.AbsoluteUri}");
            }

            return response;
        }
        catch (Exception e)
        {
            _logger.Error?.Write($"SendAsync ::: END with exception = {e}");
            // Exceptions that HasNetworkException flags are replaced by a single exception type,
            // so callers see one error for a lost connection.
            if (e.HasNetworkException())
            {
                _logger.Error?.Write("SendAsync ::: END - No network available");
                throw new UnavailableNetworkException();
            }

            // A bare throw keeps the original stack trace.
            throw;
        }
    }

    /// <summary>
    /// Goes straight to the inner client, skipping URL resolution, contextual headers, logging and
    /// the timeout.
    /// </summary>
    public Task<Stream> GetStreamAsync(string requestUri)
    {
        return _client.GetStreamAsync(requestUri);
    }

    public void Dispose()
    {
        _client?.Dispose();
    }

    public HttpRequestHeaders DefaultRequestHeaders => _client?.DefaultRequestHeaders;

    private void AddContextualHeaders(HttpRequestMessage request)
    {
        // The filter skips keys the request already has, so headers the caller set take precedence
        // over context headers.
        foreach (var header in ContextService.GetCurrentContext().GetHeaders().Where(x => !request.Headers.Contains(x.Key)))
        {
            request.Headers.Add(header.Key, header.Value);
        }
    }
}
