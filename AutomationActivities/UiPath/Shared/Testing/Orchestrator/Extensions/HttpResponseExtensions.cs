/*
 * Turns a non-success HTTP response into a RestHttpRequestException holding its status code and
 * body text, reading the body before disposing the content; a successful response returns
 * untouched.
 */
#nullable disable
using UiPath.Shared.Testing.Orchestrator.Rest;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UiPath.Shared.Testing.Orchestrator.Extensions
{
    internal static class HttpResponseExtensions
    {
        public static async Task EnsureSuccessStatusCodeAsync(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            var responseContent = await response.Content.ReadAsStringAsync();
            response.Content?.Dispose();

            throw new RestHttpRequestException(response.StatusCode, responseContent);
        }
    }
}
