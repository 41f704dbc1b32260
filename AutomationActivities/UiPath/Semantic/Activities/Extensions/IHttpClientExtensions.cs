/*
 * Wraps IHttpClient.SendAsync in GET, POST and PUT helpers that build the request, send it and
 * check the status with HttpResponseMessage.EnsureSuccessStatusCode, which throws
 * HttpRequestException for any status outside 2xx. The generic helpers then read the body as a
 * string and deserialize it with Newtonsoft.Json, while the JSON post and put helpers return the
 * response itself. The typed PostAsJsonAsync serializes the object to JSON, sends it through
 * PostJsonAsync and deserializes the reply as the response type.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Services;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class IHttpClientExtensions
    {
        public static async Task<T?> GetAsync<T>(this IHttpClient client, string endpoint, CancellationToken token)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, endpoint);
            var response = await client.SendAsync(request, token);

            response.EnsureSuccessStatusCode();

            var jsonResponse = await response.Content.ReadAsStringAsync();
            // A body holding JSON null deserializes to default, so the result can be null even
            // after a successful status.
            return JsonConvert.DeserializeObject<T>(jsonResponse);
        }

        public static async Task<T?> GetOrDefaultWhenNotModifiedAsync<T>(
            this IHttpClient client, string endpoint, IDictionary<string, string> headers, CancellationToken token)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, endpoint);

            // Each pair goes onto the request headers; a content header name such as Content-Type
            // is rejected there, because content headers belong on HttpContent.
            foreach (var (key, value) in headers)
            {
                request.Headers.Add(key, value);
            }

            var response = await client.SendAsync(request, token);
            // NotModified has to be checked before the status check, because 304 is outside 2xx
            // and would otherwise throw; in that case the method returns default instead of a
            // result.
            if (response.StatusCode == System.Net.HttpStatusCode.NotModified)
            {
                return default;
            }

            response.EnsureSuccessStatusCode();

            var jsonResponse = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(jsonResponse);
        }

        public static async Task PostAsync(this IHttpClient client, string endpoint, CancellationToken token)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
            var response = await client.SendAsync(request, token);

            response.EnsureSuccessStatusCode();
        }

        public static async Task<T?> PostAsync<T>(this IHttpClient client, string endpoint, CancellationToken token)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
            var response = await client.SendAsync(request, token);

            response.EnsureSuccessStatusCode();

            var jsonResponse = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(jsonResponse);
        }

        public static Task<HttpResponseMessage> PostJsonAsync(this IHttpClient client, string json, string endpoint, CancellationToken token) =>
            client.PostJsonAsync(json, endpoint, requestHeaders: default, token);

        public static async Task<HttpResponseMessage> PostJsonAsync(
            this IHttpClient client, string json, string endpoint,
            IReadOnlyDictionary<string, string>? requestHeaders, CancellationToken token)
        {
            // HttpRequest.CreatePostJson supplies the request body and content type; the extra
            // headers are added afterwards, and only to the request headers.
            var httpRequest = HttpRequest.CreatePostJson(json, endpoint);

            requestHeaders?.ForEach(h => httpRequest.Headers.Add(h.Key, h.Value));

            var httpResponse = await client.SendAsync(httpRequest, token);
            httpResponse.EnsureSuccessStatusCode();
            // The successful response comes back unread, so the caller reads its content and is
            // responsible for disposing it.
            return httpResponse;
        }

        public static async Task<HttpResponseMessage> PutJsonAsync(this IHttpClient client, string json, string endpoint, CancellationToken token)
        {
            var request = HttpRequest.CreatePutJson(json, endpoint);
            var response = await client.SendAsync(request, token);

            response.EnsureSuccessStatusCode();
            return response;
        }

        public static Task<HttpResponseMessage> PostAsJsonAsync(this IHttpClient client, object toSend, string endpoint,
            CancellationToken token) =>
            client.PostJsonAsync(toSend.ToJson(), endpoint, token);

        /// <summary>
        /// Serializes toSend with ToJson, posts it, then reads the whole body and deserializes it
        /// as TResponse.
        /// </summary>
        public static async Task<TResponse?> PostAsJsonAsync<TResponse>(this IHttpClient client, object toSend,
            string endpoint, CancellationToken token) =>
            JsonConvert.DeserializeObject<TResponse>(await (await client.PostJsonAsync(toSend.ToJson(), endpoint,
                token)).Content.ReadAsStringAsync());
    }
}
