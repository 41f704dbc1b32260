/*
 * Fetches Document Understanding projects and extractors over HTTP and turns them into id and
 * display-name pairs for selection. Each public method builds a GET URL from the model's base URL,
 * adds the auth and consumption headers through AddHeadersAsync, and parses the JSON body.
 * Extractor listing makes two requests in order: document types first, then extractors, so it can
 * label extractors by document type. Any non-success status makes EnsureSuccessStatusCode throw
 * before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    /// <summary>
    /// Lists projects and available extractors with display names; every call authenticates with
    /// the API key or, when blank, the current user's token.
    /// </summary>
    internal class DocumentUnderstandingDigitizeDiscoveryService : IDocumentUnderstandingDiscoveryService
    {
        private const string AuthenticationScheme = "Bearer";
        private const string ProjectsUrlFormat = "{0}/du_/api/framework/projects?api-version=1.0";
        private const string ExtractorsUrlFormat = "{0}/du_/api/framework/projects/{1}/extractors?api-version=1.0";
        private const string DocumentTypesUrlFormat = "{0}/du_/api/framework/projects/{1}/document-types?api-version=1.0";
        private readonly IHttpClient _httpClient;
        private readonly IUserIdentityProvider _userIdentityProvider;
        private readonly IOperationContextService _contextService;

        public DocumentUnderstandingDigitizeDiscoveryService(IHttpClientFactory httpClientFactory, IUserIdentityProvider userIdentityProvider, IOperationContextService contextService)
        {
            // The client is requested without built-in authorization, so each request carries only
            // the bearer header that AddHeadersAsync sets itself.
            _httpClient = httpClientFactory.Get(HttpClientOptions.NoAuthorization);
            _contextService = contextService;
            _userIdentityProvider = userIdentityProvider;
        }

        public async Task<IReadOnlyCollection<KeyValuePair<string, string>>> GetProjectsAsync(DUModel model, System.Threading.CancellationToken token)
        {
            // The model URL is inserted as-is, so it must be the base address without the du_ path
            // segment.
            var url = string.Format(ProjectsUrlFormat, model.Url);
            var request = HttpRequest.CreateGet(url);
            await AddHeadersAsync(request, model, token);
            var response = await _httpClient.SendAsync(request, token);
            response.EnsureSuccessStatusCode();
            var serialized = JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());

            // Each project becomes a pair of its id (key) and name (value), in the order the
            // response lists them.
            return serialized.Value<JArray>("projects")
                .Select(x => new KeyValuePair<string, string>(x.Value<string>("id"), x.Value<string>("name")))
                .ToList();
        }

        /// <summary>
        /// Keys are extractor ids and values are display names, computed against the full filtered
        /// list. For example, available extractors "ml_inv" and "rules_inv" that share a document
        /// type named "Invoice" become "Invoice (ml)" and "Invoice (rules)", while a lone extractor
        /// for that type stays "Invoice".
        /// </summary>
        public async Task<IReadOnlyCollection<KeyValuePair<string, string>>> GetExtractorsAsync(DUModel model, System.Threading.CancellationToken token)
        {
            // Document types are fetched first so extractor names can be replaced by their
            // document type's readable name.
            var docTypes = await GetDocumentTypesAsync(model, token);
            var url = string.Format(ExtractorsUrlFormat, model.Url, model.ProjectId);
            var request = HttpRequest.CreateGet(url);
            await AddHeadersAsync(request, model, token);
            var response = await _httpClient.SendAsync(request, token);
            response.EnsureSuccessStatusCode();
            var serialized = JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());

            // Only extractors whose status is exactly "Available" are kept. The list is
            // materialized so the per-item count below scans a fixed collection.
            var extractors = serialized
                .Value<JArray>("extractors")
                .Where(x => x.Value<string>("status") == "Available")
                .Select(x => (id: x.Value<string>("id"), name: x.Value<string>("name"), docTypeId: x.Value<string>("documentTypeId")))
                .ToList();

            // Display name is the document type name when known, otherwise the extractor name.
            return extractors.Select(x => new KeyValuePair<string, string>(
                    x.id,
                    (docTypes?.ContainsKey(x.docTypeId) == true ? docTypes[x.docTypeId] : x.name) +
                    (extractors.Count(e => e.docTypeId == x.docTypeId && x.name.IndexOf('_') > 0) > 1
                        // When there are multiple extractors returned
                        // we need to display something unique so the
                        // user can distinguish between them
                        ? $" ({x.name.Substring(0, x.name.IndexOf('_'))})"
                        : "")))
                .ToList();
        }

        /// <summary>
        /// Must run before SendAsync. It sets the Authorization header with the bearer scheme, then
        /// adds the two consumption headers read from the current operation context.
        /// </summary>
        private async Task AddHeadersAsync(HttpRequestMessage request, DUModel model, System.Threading.CancellationToken token)
        {
            var headers = request.Headers;
            var accessToken = await GetAccessTokenAsync(model.ApiKey, token);
            headers.Authorization = new AuthenticationHeaderValue(AuthenticationScheme, accessToken);
            var ctx = _contextService.GetCurrentContext();
            // These headers carry the current operation's consumer and id on every discovery
            // request.
            request.Headers.Add("X-UiPath-Internal-ConsumptionSourceType", ctx.Consumer);
            request.Headers.Add("X-UiPath-Internal-ConsumptionSource", ctx.OperationId);
        }

        /// <summary>
        /// A non-blank API key is sent directly as the bearer token. A null, empty or whitespace
        /// key is replaced by the current user's access token.
        /// </summary>
        private async Task<string> GetAccessTokenAsync(string apiKey, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                apiKey = await _userIdentityProvider.GetAccessTokenAsync(token, false);
            }
            return apiKey;
        }

        /// <summary>
        /// Returns a map from document type id to readable name for the model's project. Only
        /// GetExtractorsAsync uses it, to look up names by each extractor's documentTypeId.
        /// </summary>
        private async Task<IReadOnlyDictionary<string, string>> GetDocumentTypesAsync(DUModel model, System.Threading.CancellationToken token)
        {
            // The project id must already be set on the model, because both this URL and the
            // extractors URL embed it.
            var url = string.Format(DocumentTypesUrlFormat, model.Url, model.ProjectId);
            var request = HttpRequest.CreateGet(url);
            await AddHeadersAsync(request, model, token);
            var response = await _httpClient.SendAsync(request, token);
            response.EnsureSuccessStatusCode();
            var serialized = JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());

            // ToDictionary throws if two document types share an id.
            return serialized.Value<JArray>("documentTypes")
                .ToDictionary(x => x.Value<string>("id"), x => x.Value<string>("name"));
        }
    }
}
