/*
 * Disposable REST client contract. Callers set the content type, body, query parameters, headers
 * and timeout, then send GET, POST, file POST or any-method requests. Each request returns the raw
 * HttpResponseMessage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Testing.Orchestrator.Interfaces
{
    public interface IHttpClientRestApi : IDisposable
    {
        string ContentType { get; set; }
        /// <summary>
        /// Each request takes an onError callback that receives a RestHttpRequestException and
        /// returns a bool.
        /// </summary>
        Task<HttpResponseMessage> PostRequestAsync(string resource, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default);
        Task<HttpResponseMessage> GetRequestAsync(string resource, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default);
        Task<HttpResponseMessage> PostFileAsync(string resource, HttpContent data, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default);
        /// <summary>
        /// The data argument defaults to null, so the request can be sent without content.
        /// </summary>
        Task<HttpResponseMessage> MakeRequestAsync(string resource, HttpMethod method, Func<RestHttpRequestException, bool> onError, HttpContent data = null, CancellationToken cancellationToken = default);
        void SetBody(object obj);
        void AddQueryParameter(string parameterName, string parameterValue);
        void Clear();
        void AddHeader(string key, string value);
        void AddHeaders(IDictionary<string, string> headers);
        void SetTimeout(int timeout);
    }
}
