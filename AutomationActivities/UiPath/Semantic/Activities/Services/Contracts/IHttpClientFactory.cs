/*
 * Declares an HTTP client abstraction with default headers, sending with an optional integer
 * timeout, and stream download, plus a factory that either gets a client for HttpClientOptions or
 * creates a transient one.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IHttpClientDefaultHeaders
{
    System.Net.Http.Headers.HttpRequestHeaders DefaultRequestHeaders { get ; }
}

internal interface IHttpClient : IDisposable
{
    Task<System.Net.Http.HttpResponseMessage> SendAsync(
        System.Net.Http.HttpRequestMessage request, CancellationToken cancellationToken);

    Task<System.Net.Http.HttpResponseMessage> SendAsync(
        System.Net.Http.HttpRequestMessage request, int timeout, CancellationToken cancellationToken);

    Task<System.IO.Stream> GetStreamAsync(string requestUri);
}
internal interface IHttpClientFactory
{
    IHttpClient Get(HttpClientOptions options);

    IHttpClient CreateTransient(HttpClientOptions options);
}
