/*
 * Produces an extraction schema for a document-understanding request along one of two paths. When
 * the request's custom model identifier matches a model in the user settings, the work goes to a
 * custom extractor service chosen by whether that model has an extractor id. Otherwise a request
 * to the processDU endpoint is built with project, feature-flag and detection-type headers. It is
 * sent through the semantic HTTP client, parsed and turned into a schema, and PDF inputs also get
 * their file path attached.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using System.Linq;

namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentUnderstandingService : DocumentUnderstandingExtractorBase, IDocumentUnderstandingService
    {
        private readonly IUserSettingsProvider _userSettingsProvider;
        private readonly IDocumentUnderstandingDigitizeCustomExtractorService _digitizeCustomExtractor;
        private readonly IDocumentUnderstandingAiFabricCustomExtractorService _aiFabricCustomExtractor;
        private readonly IDocumentUnderstandingDigitizeRequestBuilder _digitizeRequestBuilder;
        private readonly IDocumentUnderstandingDigitizeResponseParser _digitizeResponseParser;
        private readonly IDocumentUnderstandingProjectService _projectService;
        private readonly IHttpClient _httpClient;

        public DocumentUnderstandingService(
            IHttpClientFactory clientFactory,
            IUserSettingsProvider userSettingsProvider,
            IDocumentUnderstandingDigitizeCustomExtractorService digitizeCustomExtractor,
            IDocumentUnderstandingAiFabricCustomExtractorService aiFabricCustomExtractor,
            IDocumentUnderstandingDigitizeRequestBuilder digitizeRequestBuilder,
            IDocumentUnderstandingDigitizeResponseParser digitizeResponseParser,
            IDocumentUnderstandingProjectService projectService)
        {
            // The client is taken once here with the Semantic options and reused for every request
            // this instance sends.
            _httpClient = clientFactory.Get(HttpClientOptions.Semantic);
            _userSettingsProvider = userSettingsProvider;
            _digitizeCustomExtractor = digitizeCustomExtractor;
            _aiFabricCustomExtractor = aiFabricCustomExtractor;
            _digitizeRequestBuilder = digitizeRequestBuilder;
            _digitizeResponseParser = digitizeResponseParser;
            _projectService = projectService;
        }

        protected override async Task<Schema> GetSchemaInternalAsync(DocumentUnderstandingRequest duRequest, CancellationToken token)
        {
            // Each ?. step turns a missing provider, settings object or model list into null,
            // which routes the request to the built-in digitize path. If ids are duplicated, the
            // first matching model is used.
            var duModel = _userSettingsProvider
                ?.UserSettings
                ?.DUModels
                ?.FirstOrDefault(m => m.Id == duRequest.Type.CustomModelIdentifier);

            if (duModel != null)
            {
                // A blank ExtractorId selects the AI Fabric extractor, and any non-blank id
                // selects the digitize custom extractor.
                var extractor = string.IsNullOrWhiteSpace(duModel.ExtractorId)
                    ? (IDocumentUnderstandingCustomExtractorService)_aiFabricCustomExtractor
                    : _digitizeCustomExtractor;
                return await extractor.GetSchemaAsync(DocumentUnderstandingCustomExtractorRequest.From(duRequest, duModel), token);
            }

            var filePath = string.Empty;
            // The ?. together with == true treats a null path as not a PDF. Non-PDF inputs leave
            // filePath empty, so no detection data is attached later.
            if (duRequest.IndicatedData.FilePath?.IsPdfFile() == true)
            {
                filePath = duRequest.IndicatedData.FilePath;
            }

            var httpRequest = await GetHttpRequestAsync(duRequest.IndicatedData, duRequest.Type, token);
            // A null message from the builder ends the call with a null schema, and nothing is
            // sent.
            if (httpRequest == null)
            {
                return null;
            }

            var httpResponse = await _httpClient.SendAsync(httpRequest, token);
            // A non-success status fails here, before the body is read, and the detection type is
            // passed to that check.
            httpResponse.EnsureSuccessStatusCode(duRequest.Type.DetectionType);
            var content = await httpResponse.Content.ReadAsStringAsync();
            var schema = GetSchema(_digitizeResponseParser.ParseResponse(content), duRequest.Type);
            // Only PDF inputs get their path recorded on the schema, as file digitize detection
            // data.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                schema.DetectionData = new DocumentUnderstandingFileDigitizeDetectionData
                {
                    FilePath = filePath
                };
            }

            return schema;
        }

        private async Task<HttpRequestMessage> GetHttpRequestAsync(IndicatedData data, DetectionTypeData type, CancellationToken token)
        {
            var httpRequestMessage = await _digitizeRequestBuilder.CreateMessageAsync(
                new DocumentUnderstandingDigitizeCreateMessageRequest
                {
                    Url = "processDU",
                    Data = data,
                    IsMegapixelsHeaderRequired = true
                },
                token);
            if (httpRequestMessage == null)
            {
                return null;
            }

            var projectId = _projectService.GetProject();
            // The project header is added only when the project id is non-blank.
            if (projectId != null && !string.IsNullOrWhiteSpace(projectId))
            {
                httpRequestMessage.Headers.AddDuProjectId(projectId);
            }

            // Every built request carries the digitize feature flag set to true and the detection
            // type converted by ToDUType.
            httpRequestMessage.Headers.AddDuDigitizeFeatureFlag(true);
            httpRequestMessage.Headers.AddDetectionType(type.DetectionType.ToDUType());
            return httpRequestMessage;
        }
    }
}
