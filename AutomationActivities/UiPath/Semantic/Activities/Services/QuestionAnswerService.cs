/*
 * Answers free-text questions about indicated screen images through the semantic HTTP service, in
 * two steps. The first step builds a lazy schema that only holds the images and the legacy-model
 * flag, without any network call. When queries are supplied for that lazy schema, the images and
 * questions are posted to the question-answering endpoint. The raw JSON reply is kept in a shared
 * cache keyed by the questions, the images and the model flag. Each question name found under the
 * reply's "fields" becomes one or more schema elements, which are attached to a clone of the lazy
 * schema.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

using LoadLazySchemaRequests = UiPath.Semantic.Activities.Models.LoadLazySchemaRequests;

namespace UiPath.Semantic.Activities.Services
{
    internal class QuestionAnswerService : BaseLazyExtractor<QuestionAnswerRequest>, IQuestionAnswerService
    {
        private readonly IHttpClient _httpClient;
        private readonly IIndicatedDataService _indicatedDataService;
        /// <summary>
        /// Holds raw response JSON per CacheKey, so asking the same questions about the same images
        /// again skips the HTTP call.
        /// </summary>
        private readonly ConcurrentQueueCache<CacheKey, string> _cache = new ConcurrentQueueCache<CacheKey, string>(10);

        public QuestionAnswerService(IHttpClientFactory factory, IIndicatedDataService indicatedDataService)
        {
            _indicatedDataService = indicatedDataService;
            // One client with the Semantic options is taken at construction and reused for every
            // request this service sends.
            _httpClient = factory.Get(HttpClientOptions.Semantic);
        }

        protected override async Task<Schema> GetSchemaInternalAsync(QuestionAnswerRequest request, CancellationToken token)
        {
            // The images are fetched once here and stored in the detection data. The later query
            // step reads them from the schema instead of going back to the indicated data.
            var images = await _indicatedDataService.GetImagesAsync(request.IndicatedData, token);
            return new Schema(DetectionType.QuestionAnswer)
            {
                IsLazy = true,
                DetectionData = new QuestionAnswerDetectionData
                {
                    Images = images,
                    UseLegacyModel = request.UseLegacyModel
                }
            };
        }

        protected override async Task<Schema> GetSchemaInternalAsync(LoadLazySchemaRequests.LoadLazySchemaFromQueriesRequest request, CancellationToken token)
        {
            var schema = request.LazySchema;
            var queries = request.Queries;

            // Schemas whose detection data is not question-answer data fall through to the null
            // return at the end.
            if (schema.DetectionData is QuestionAnswerDetectionData detectionData)
            {
                var key = new CacheKey(detectionData, queries);

                if (!_cache.TryGetValue(key, out var content))
                {
                    var message = GetHttpRequest(detectionData, queries);

                    // The using declaration disposes the response when the cache-miss block ends,
                    // after its body has been read.
                    using var response = await _httpClient.SendAsync(message, token);

                    // A failed response throws here, before the body is read, so error content
                    // never reaches the cache.
                    response.EnsureSuccessServiceResponse(DetectionType.QuestionAnswer);

                    content = await response.Content.ReadAsStringAsync();
                    
                    // If a concurrent call stored the same key first, TryAdd leaves that entry in
                    // place, and this call still uses the content it just read.
                    _cache.TryAdd(key, content);
                }

                // GetAnswers is a lazy iterator; ToArray runs it once so the clone gets a fixed
                // element array.
                var elements = GetAnswers(queries, content).ToArray();

                return schema.Clone(elements);
            }

            return null;
        }

        private static IEnumerable<SchemaElement> GetAnswers(string[] questions, string content)
        {
            // A reply without a "fields" object, or an empty or "null" body, leaves f null and
            // yields no elements.
            var fields = ((JObject)JsonConvert.DeserializeObject(content))?.GetValue("fields") as JObject;
            var f = fields?.Properties().ToArray();

            if (f == null)
            {
                yield break;
            }

            foreach (var field in f)
            {
                var name = field.Name;

                // The membership check uses case-sensitive string equality, so a field is kept
                // only if some question matches its name exactly.
                if (string.IsNullOrWhiteSpace(name) || !questions.Contains(name))
                {
                    continue;
                }

                // The field's own "value" property supplies the answer; if it is missing, the
                // element's Value is null.
                var value = field.Value.SelectToken(FormattableString.Invariant($"value"))?.ToString();

                // Duplicate questions get one element each. For questions ["Total", "Total",
                // "Date"] and a field "Total", count is 2 and two "Total" elements with the same
                // value are yielded. The count ignores case, so "total" among the questions would
                // also be counted.
                var count = questions.Count(q => q.Equals(name, StringComparison.OrdinalIgnoreCase));

                for (var i = 0; i < count; i++)
                {
                    // Elements are named after the response field, not the question string.
                    yield return new SchemaElement(name) {Value = value};
                }
            }
        }

        private static HttpRequestMessage GetHttpRequest(QuestionAnswerDetectionData detectionData, string[] questions)
        {
            // The body holds a version of "1.2", an array of {base64} objects in image order, and
            // the question array as given.
            var content = new
            {
                version = "1.2",
                images = detectionData.Images.Select(p => new { base64 = p.Base64 }).ToArray(),
                questions
            }.ToJson(Formatting.None, false, true);

            var message = HttpRequest.CreatePostJson(content, "processQA");

            // The megapixels header carries the combined size of all images in the request, not
            // the size of each one.
            var totalMegapixels = detectionData.Images.Sum(p => p.Size.GetMegapixelsAsDouble());

            message.Headers.Add("X-UIPATH-API-VERSION", "1.2");
            // The legacy flag selects the "internal" model type; otherwise "du" is requested.
            message.Headers.Add("X-UIPATH-SEMANTIC-QA-TYPE", detectionData.UseLegacyModel ? "internal" : "du");
            message.Headers.AddMegapixels(totalMegapixels);

            return message;
        }

        /// <summary>
        /// Compares requests by value so identical question sets against identical images hit the
        /// cache. The hash is computed once in the constructor because both arrays are only read
        /// afterwards.
        /// </summary>
        private class CacheKey : IEquatable<CacheKey>
        {
            private readonly int _hashCode;

            public CacheKey(QuestionAnswerDetectionData data, string[] questions)
            {
                Data = data;
                // Null questions are treated as an empty array, so Equals and the hash never see
                // null.
                Questions = questions ?? Array.Empty<string>();
                // Multiplication binds tighter than XOR, so this is (question hash × 397) XOR
                // (image base64 hash). The legacy flag is left out, so keys that differ only in
                // that flag share a hash but are still unequal.
                _hashCode = Questions.GetStringArrayHashCode() * 397 ^ data.Images.Select(i => i.Base64).GetStringArrayHashCode();
            }

            public QuestionAnswerDetectionData Data { get; }
            public string[] Questions { get; }

            public bool Equals(CacheKey other)
            {
                // Both sequences are order-sensitive, so ["a", "b"] and ["b", "a"] make different
                // keys. Images are compared with their own equality, element by element.
                return other != null
                    && Questions.SequenceEqual(other.Questions)
                    && Data.Images.SequenceEqual(other.Data.Images)
                    && Data.UseLegacyModel == other.Data.UseLegacyModel;
            }

            /// <summary>
            /// Null or a non-CacheKey object becomes null through the as cast, and that gives
            /// false.
            /// </summary>
            public override bool Equals(object obj)
            {
                return Equals(obj as CacheKey);
            }

            public override int GetHashCode()
            {
                return _hashCode;
            }
        }
    }
}
