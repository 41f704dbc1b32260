/*
 * Gets a schema from a custom extraction model by sending page images, and optional OCR words for
 * them, over HTTP. GetSchemaInternalAsync loads the images for the indicated data and, if the
 * model has an OCR URL, requests OCR for all pages concurrently. It then builds one extraction
 * request that pairs each page's base64 image with its OCR words by index. It sends that request,
 * checks the status and turns the response body into a schema through GetSchema. The shared HTTP
 * client carries no authorization, so the license key travels in a header on each request.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Extensions;

#pragma warning disable S3260 // Non-derived "private"/"internal" classes should be "sealed"
namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentUnderstandingAiFabricCustomExtractorService : DocumentUnderstandingCustomExtractorBase, IDocumentUnderstandingAiFabricCustomExtractorService
    {
#pragma warning restore S3260 // Non-derived "private"/"internal" classes should be "sealed"
        private readonly IIndicatedDataService _indicatedDataService;
        private readonly IHttpClient _httpClient;

        public DocumentUnderstandingAiFabricCustomExtractorService(
            IHttpClientFactory httpClientFactory,
            IIndicatedDataService indicatedDataService)
        {
            _indicatedDataService = indicatedDataService;
            // The client has no authorization, so every request adds its own X-UIPATH-License
            // header.
            _httpClient = httpClientFactory.Get(HttpClientOptions.NoAuthorization);
        }

        protected override async Task<Schema> GetSchemaInternalAsync(DocumentUnderstandingCustomExtractorRequest duRequest, System.Threading.CancellationToken token)
        {
            var imageInfo = await _indicatedDataService.GetImagesAsync(duRequest.IndicatedData, token);
            // Missing images yield a null schema, and no HTTP call is made.
            if (imageInfo == null)
            {
                return null;
            }

            // This is an empty array when there is no OCR URL, and each page is then sent without
            // words.
            var words = await GetOcrWordsAsync(duRequest.Model, imageInfo, token);
            var message = GetHttpRequest(duRequest.Type, imageInfo, duRequest.Model, words);
            var response = await _httpClient.SendAsync(message, token);
            EnsureSuccessStatusCode(response, duRequest.Model, duRequest.Type.DetectionType);

            var content = await response.Content.ReadAsStringAsync();
            return GetSchema(duRequest.Type, content);
        }

        private async Task<JArray[]> GetOcrWordsAsync(DUModel duModel, ImageInfo[] pages, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrWhiteSpace(duModel?.OcrUrl))
            {
                return Array.Empty<JArray>();
            }

            // Task.WhenAll returns results in the order of the tasks, so result i belongs to page
            // i. GetHttpRequest relies on this when it pairs words with pages by index.
            return await Task.WhenAll(pages
                .Select(p => GetOcrWordsAsync(duModel, p, token))
                .ToList());
        }

        private async Task<JArray> GetOcrWordsAsync(DUModel duModel, ImageInfo page, System.Threading.CancellationToken token)
        {
            var httpRequestMessage = GetOcrHttpRequest(page, duModel);
            var response = await _httpClient.SendAsync(httpRequestMessage, token);
            response.EnsureSuccessStatusCode(DetectionType.Auto);
            var deserialized = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());
            // Takes responses[0].textAnnotations. The null-conditional steps give null when the
            // response has no such entry, and that page is then sent with null words.
            return (JArray)deserialized["responses"]?[0]?["textAnnotations"];
        }

        private static System.Net.Http.HttpRequestMessage GetOcrHttpRequest(ImageInfo pageAsBase64, DUModel duModel)
        {
            // The page's own size is reported in an OCR megapixel header.
            var megapixels = pageAsBase64.Size.GetMegapixelsAsDouble();
            var message = HttpRequest.CreatePostJson(new
            {
                requests = new[]
                {
                    new
                    {
                        image = new
                        {
                            content = pageAsBase64.Base64
                        }
                    }
                }
            },
            duModel.OcrUrl);

            // A blank OCR key falls back to the model's main ApiKey.
            message.Headers.Add("X-UIPATH-License", string.IsNullOrWhiteSpace(duModel.OcrApiKey) ? duModel.ApiKey : duModel.OcrApiKey);
            message.Headers.Add("X-UIPATH-Version", "1");
            message.Headers.AddCustomOcrMegapixels(megapixels);
            return message;
        }

        private static System.Net.Http.HttpRequestMessage GetHttpRequest(DetectionTypeData type, ImageInfo[] pagesAsBase64, DUModel duModel, JArray[] words)
        {
            var data = new
            {
                version = "1.2",
                pages = pagesAsBase64
                    .Select((p, index) => new
                    {
                        bin = p.Base64,
                        words = words?.ElementAtOrDefault(index)
                    })
                    .ToList()
            };
            // The megapixel header is the total over all pages, so pages of 2.0 and 1.5 megapixels
            // report 3.5.
            var pagesSizeInMegapixels = pagesAsBase64.Sum(p => p.Size.GetMegapixelsAsDouble());
            var message = HttpRequest.CreatePostJson(data, duModel.Url);
            message.Headers.Add("X-UIPATH-API-VERSION", "1.2");
            message.Headers.AddDetectionType(type.DetectionType.ToDUType()).AddMegapixels(pagesSizeInMegapixels);
            message.Headers.Add("X-UIPATH-License", duModel.ApiKey);
            return message;
        }
    }
}
