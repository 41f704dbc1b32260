/*
 * Sends authenticated HTTP requests through one HttpClient, building each from state kept on the
 * instance: a JSON body from SetBody, a content type, query parameters and headers. Those values
 * persist across calls until Clear or an overwrite, so callers set them before a request and clear
 * them between unrelated ones. Every request goes through MakeRequestAsync, which attaches a
 * bearer token, resends once with a refreshed token on 401, and turns failures into exceptions
 * unless the caller's onError accepts them. Disposing the instance disposes the client.
 */
#nullable disable
using UiPath.Activities.Api.Base;
using UiPath.Shared.Testing.Orchestrator.Extensions;
using UiPath.Shared.Testing.Orchestrator.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Testing.Orchestrator.Rest
{
    internal class HttpClientRestApi : IHttpClientRestApi, IDisposable
    {
        private readonly HttpClient _client;
        /// <summary>
        /// May be null, in which case requests go out without an Authorization header.
        /// </summary>
        private readonly IAccessProvider _accessTokenProvider;
        /// <summary>
        /// Passed unchanged to the token provider on every request and on the 401 retry.
        /// </summary>
        private readonly string _scopes;

        /// <summary>
        /// Sent only when MakeRequestAsync gets no explicit content and this text is non-empty.
        /// </summary>
        public string Body { get; private set; }
        public string ContentType { get; set; }
        /// <summary>
        /// Keys are unique, so setting a parameter twice keeps the last value; all entries are
        /// appended to every request until Clear.
        /// </summary>
        public Dictionary<string, string> QueryParameters { get; } = new Dictionary<string, string>();
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        /// <summary>
        /// ContentType defaults to JSON to match the body SetBody produces.
        /// </summary>
        public HttpClientRestApi(IAccessProvider accessTokenProvider, string scopes)
        {
            _client = new HttpClient();
            _accessTokenProvider = accessTokenProvider;
            _scopes = scopes;

            ContentType = "application/json";
        }

        public void SetBody(object obj)
        {
            // Uses Newtonsoft's default settings; a null object becomes the text null, which is
            // non-empty and therefore sent.
            Body = JsonConvert.SerializeObject(obj);
        }

        public void AddQueryParameter(string parameterName, string parameterValue)
        {
            QueryParameters[parameterName] = parameterValue;
        }

        public void Clear()
        {
            // Empty body means no StringContent is built; ContentType and the client timeout are
            // kept.
            Body = string.Empty;
            QueryParameters.Clear();
            Headers.Clear();
        }

        public async Task<HttpResponseMessage> PostRequestAsync(string resource, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default)
        {
            return await MakeRequestAsync(resource, HttpMethod.Post, onError, null, cancellationToken);
        }

        public async Task<HttpResponseMessage> GetRequestAsync(string resource, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default)
        {
            return await MakeRequestAsync(resource, HttpMethod.Get, onError, null, cancellationToken);
        }

        public async Task<HttpResponseMessage> PostFileAsync(string resource, HttpContent data, Func<RestHttpRequestException, bool> onError, CancellationToken cancellationToken = default)
        {
            return await MakeRequestAsync(resource, HttpMethod.Post, onError, data, cancellationToken);
        }

        /// <summary>
        /// resource must be absolute, since new Uri(string) rejects relative text; query parameters
        /// are appended after a literal question mark.
        /// </summary>
        public async Task<HttpResponseMessage> MakeRequestAsync(string resource, HttpMethod method, Func<RestHttpRequestException, bool> onError, HttpContent data = null, CancellationToken cancellationToken = default)
        {
            if (QueryParameters.Count > 0)
            {
                resource += "?";
                resource += await ParamsToStringAsync(QueryParameters);
            }

            var request = new HttpRequestMessage
            {
                Method = method,
                RequestUri = new Uri(resource),
            };

            // Explicit content wins over Body, so PostFileAsync payloads go out as given, with
            // their own content type.
            if (data != null)
            {
                request.Content = data;
            }
            else if (!string.IsNullOrEmpty(Body))
            {
                request.Content = new StringContent(Body, Encoding.UTF8, ContentType);
            }

            foreach (var kvp in Headers)
            {
                // HttpRequestHeaders.Add throws for content headers such as Content-Type, which
                // belong on the content instead.
                request.Headers.Add(kvp.Key, kvp.Value);
            }

            await AuthenticateAsync(request, _accessTokenProvider, _scopes, false, cancellationToken);
            var response = await _client.SendAsync(request).ConfigureAwait(false);
            // retry once
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A request message can be sent only once, so the retry sends a copy; the copy
                // keeps the first token unless AuthenticateAsync replaces it with one fetched with
                // refresh set.
                var reqClone = Clone(request);
                await AuthenticateAsync(reqClone, _accessTokenProvider, _scopes, true, cancellationToken);
                response = await _client.SendAsync(reqClone, cancellationToken);
            }

            try
            {
                // A failure surfaces here as RestHttpRequestException after the extension has read
                // and disposed the content.
                await response.EnsureSuccessStatusCodeAsync();
            }
            catch (RestHttpRequestException e)
            {
                // onError returning true hands the failed response back without throwing.
                if (onError != null && onError(e))
                {
                    return response;
                }
                // The message is parsed as JSON with a Message field: unparsable text is rethrown
                // as a plain Exception with that text, a parsed object throws with its Message,
                // and a JSON null falls through to rethrow the original; the original stays as
                // inner exception.
                if (!string.IsNullOrEmpty(e.Message))
                {
                    HttpOperationExceptionMessage exceptionMessage;
                    try
                    {
                        exceptionMessage = JsonConvert.DeserializeObject<HttpOperationExceptionMessage>(e.Message);
                    }
                    catch (Exception)
                    {
                        throw new Exception(e.Message, e);
                    }

                    if (exceptionMessage != null)
                    {
                        throw new Exception(exceptionMessage.Message, e);
                    }
                }
                throw;
            }

            return response;
        }

        public void AddHeader(string key, string value)
        {
            Headers[key] = value;
        }

        public void AddHeaders(IDictionary<string, string> headers)
        {
            // Existing keys take the incoming values; a null dictionary throws
            // ArgumentNullException.
            Headers.AddRange(headers);
        }

        private static async Task<string> ParamsToStringAsync(Dictionary<string, string> urlParams)
        {
            // Form URL encoding joins pairs with ampersands and encodes spaces as plus signs.
            using var content = new FormUrlEncodedContent(urlParams);
            return await content.ReadAsStringAsync();
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        public void SetTimeout(int timeout)
        {
            // timeout is in milliseconds, so 30000 gives 30 seconds; HttpClient refuses the change
            // once it has started sending requests.
            _client.Timeout = TimeSpan.FromMilliseconds(timeout);
        }

        private static HttpRequestMessage Clone(HttpRequestMessage httpRequestMessage)
        {
            // Copies URI, method, version, headers including any Authorization, and properties;
            // the same content object is assigned to the copy rather than duplicated.
            var clone = new HttpRequestMessage();
            clone.RequestUri = httpRequestMessage.RequestUri;
            clone.Method = httpRequestMessage.Method;
            clone.Content = httpRequestMessage.Content;
            clone.Version = httpRequestMessage.Version;
            foreach (var header in httpRequestMessage.Headers)
            {
                clone.Headers.Add(header.Key, header.Value);
            }
            foreach (var property in httpRequestMessage.Properties)
            {
                clone.Properties[property.Key] = property.Value;
            }
            return clone;
        }

        internal static async Task AuthenticateAsync(HttpRequestMessage requestMessage, IAccessProvider tokenProvider, string scopes, bool refreshInner, CancellationToken cancellationTokenInner)
        {
            // No provider leaves the request unauthenticated; a null token leaves any existing
            // Authorization header in place, and refreshInner is passed to the provider as its
            // refresh flag.
            if (tokenProvider == null)
                return;

            var accessToken = await tokenProvider.GetAccessToken(scopes, refreshInner, cancellationTokenInner);
            if (accessToken != null)
            {
                requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", accessToken);
            }
        }

        /// <summary>
        /// Shape used only to pull a Message field out of an error body.
        /// </summary>
        private class HttpOperationExceptionMessage
        {
            public HttpOperationExceptionMessage()
            {
            }

            public string Message { get; set; }
        }
    }
}
