/*
 * Gets a schema through two calls to a project endpoint: a digitization call built by the injected
 * request builder, then an extraction call. The extraction body is the digitization response text.
 * Both requests carry a Bearer token, which is the model's ApiKey or, when that is blank, a token
 * from the user identity provider. The extraction response is parsed by the injected parser and
 * turned into a schema by GetSchema. For PDF input, the file path is attached as detection data.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentUnderstandingDigitizeCustomExtractorService : DocumentUnderstandingCustomExtractorBase, IDocumentUnderstandingDigitizeCustomExtractorService
    {
        private const string AuthenticationScheme = "Bearer";
        /// <summary>
        /// Placeholders are {0} the model Url, {1} the project id and, in the extraction format,
        /// {2} the extractor id.
        /// </summary>
        private const string DigitizationUrlFormat = "{0}/du_/api/framework/projects/{1}/digitization/start?api-version=1.0";
        private const string ExtractionUrlFormat = "{0}/du_/api/framework/projects/{1}/extractors/{2}/extraction?api-version=1.0";

        private readonly IHttpClient _httpClient;
        private readonly IDocumentUnderstandingDigitizeRequestBuilder _digitizeRequestBuilder;
        private readonly IDocumentUnderstandingDigitizeResponseParser _digitizeResponseParser;
        private readonly IUserIdentityProvider _userIdentityProvider;

        public DocumentUnderstandingDigitizeCustomExtractorService(IHttpClientFactory httpClientFactory, IUserIdentityProvider userIdentityProvider, IDocumentUnderstandingDigitizeRequestBuilder digitizeRequestBuilder, IDocumentUnderstandingDigitizeResponseParser digitizeResponseParser)
        {
            _digitizeRequestBuilder = digitizeRequestBuilder;
            _digitizeResponseParser = digitizeResponseParser;
            _httpClient = httpClientFactory.Get(HttpClientOptions.NoAuthorization);
            _userIdentityProvider = userIdentityProvider;
        }

        protected override async Task<Schema> GetSchemaInternalAsync(DocumentUnderstandingCustomExtractorRequest duRequest, System.Threading.CancellationToken token)
        {
            var url = string.Format(DigitizationUrlFormat, duRequest.Model.Url, duRequest.Model.ProjectId);
            // The path is kept only for PDF input; otherwise it stays empty and no detection data
            // is set.
            var filePath = string.Empty;
            if (duRequest.IndicatedData.FilePath?.IsPdfFile() == true)
            {
                filePath = duRequest.IndicatedData.FilePath;
            }

            var digitizeCreateMessageRequest = new DocumentUnderstandingDigitizeCreateMessageRequest
            {
                Data = duRequest.IndicatedData,
                Url = url
            };

            var dRequest = await _digitizeRequestBuilder.CreateMessageAsync(digitizeCreateMessageRequest, token);
            // The token is fetched per request, so with a blank ApiKey the identity provider is
            // asked once for each of the two calls.
            await AddHeadersAsync(dRequest, duRequest.Model, token);
            var dResponse = await _httpClient.SendAsync(dRequest, token);
            // The digitization status is checked before its body is used as the extraction input.
            dResponse.EnsureSuccessStatusCode();
            var content = (await dResponse.Content.ReadAsStringAsync());

            url = string.Format(ExtractionUrlFormat, duRequest.Model.Url, duRequest.Model.ProjectId, duRequest.Model.ExtractorId);
            // The digitization response text is posted unchanged as the extraction body, which
            // links the two calls.
            var eRequest = HttpRequest.CreatePostJson(content, url);
            await AddHeadersAsync(eRequest, duRequest.Model, token);
            var eResponse = await _httpClient.SendAsync(eRequest, token);
            eResponse.EnsureSuccessStatusCode();
            var eContent = (await eResponse.Content.ReadAsStringAsync());
            // The parser's output and the requested detection type together decide the schema.
            var schema = GetSchema(_digitizeResponseParser.ParseResponse(eContent), duRequest.Type);
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                schema.DetectionData = new DocumentUnderstandingFileDigitizeDetectionData { FilePath = filePath };
            }

            return schema;
        }

        private async Task AddHeadersAsync(System.Net.Http.HttpRequestMessage request, DUModel model, System.Threading.CancellationToken token)
        {
            var headers = request.Headers;
            var accessToken = await GetAccessTokenAsync(model.ApiKey, token);
            headers.Authorization = new AuthenticationHeaderValue(AuthenticationScheme, accessToken);
        }

        /// <summary>
        /// A non-blank ApiKey is used directly as the bearer token. Only a blank one makes the
        /// identity provider supply a token, called with false as its second argument.
        /// </summary>
        private async Task<string> GetAccessTokenAsync(string apiKey, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                apiKey = await _userIdentityProvider.GetAccessTokenAsync(token, false);
            }
            return apiKey;
        }
    }
}
