/*
 * Adds the custom request headers that the semantic service calls carry: megapixel and token
 * counts, detection and extractor types, matching version, document project and page range,
 * feature flags, and a JSON metadata header encoded as Base64. Each method appends one header to
 * the given collection and returns that same collection, so calls can be chained on one request's
 * headers. HttpHeaders.Add appends a value and does not replace one, so calling a method twice, or
 * calling both metadata methods, leaves two values under one header name.
 */
using System;
using System.Drawing;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class HttpRequestHeadersExtensions
    {
        public static HttpRequestHeaders AddMegapixels(this HttpRequestHeaders headers, Size size)
        {
            // The GetMegapixels helper formats the value from the size; the double overload below
            // formats through the same helper.
            headers.Add("X-UIPATH-SEMANTIC-MP", size.GetMegapixels());

            return headers;
        }

        public static HttpRequestHeaders AddMegapixels(this HttpRequestHeaders headers, double megapixels)
        {
            headers.Add("X-UIPATH-SEMANTIC-MP", megapixels.GetMegapixels());

            return headers;
        }

        public static HttpRequestHeaders AddCustomOcrMegapixels(this HttpRequestHeaders headers, double megapixels)
        {
            // Math.Floor drops the fraction before formatting, so 2.7 megapixels becomes the JSON
            // {"Megapixels":"2"}, which is then UTF-8 encoded and Base64 encoded.
            var json = JsonConvert.SerializeObject(new { Megapixels = $"{Math.Floor(megapixels)}" });
            var data = Convert.ToBase64String(Encoding.UTF8.GetBytes(json!));

            headers.Add("X-UIPATH-Metadata", data);

            return headers;
        }

        public static HttpRequestHeaders AddTokens(this HttpRequestHeaders headers, int tokens)
        {
            headers.Add("X-UIPATH-SEMANTIC-TOKENS", tokens.ToString());

            return headers;
        }

        public static HttpRequestHeaders AddDetectionType(this HttpRequestHeaders headers, string detectionType)
        {
            headers.Add("X-UIPATH-SEMANTIC-DETECTION-TYPE", detectionType);

            return headers;
        }

        public static HttpRequestHeaders AddMatchingVersion(this HttpRequestHeaders headers, string version)
        {
            headers.Add("X-UIPATH-SEMANTIC-MATCHING-VERSION", version);

            return headers;
        }

        public static HttpRequestHeaders AddUniversalExtractorType(this HttpRequestHeaders headers, string detectionType)
        {
            headers.Add("X-UIPATH-SEMANTIC-UE-TYPE", detectionType);

            return headers;
        }

        public static HttpRequestHeaders AddUniversalExtractorQueryType(this HttpRequestHeaders headers, string queryType)
        {
            headers.Add("X-UIPATH-SEMANTIC-UE-QUERY-TYPE", queryType);

            return headers;
        }

        public static HttpRequestHeaders AddDuDigitizeFeatureFlag(this HttpRequestHeaders headers, bool enabled)
        {
            // bool.ToString gives "True" or "False", and that text is the value these flag headers
            // carry.
            headers.Add("X-UIPATH-SEMANTIC-DU-DIGITIZE-FEATURE-FLAG", enabled.ToString());

            return headers;
        }

        public static HttpRequestHeaders AddDuPageRange(this HttpRequestHeaders headers, string pageRange)
        {
            headers.Add("X-UIPATH-PAGE-RANGE", pageRange);

            return headers;
        }

        public static HttpRequestHeaders AddDuProjectId(this HttpRequestHeaders headers, string projectId)
        {
            headers.Add("X-UIPATH-SEMANTIC-DU-PROJECT-ID", projectId);

            return headers;
        }

        public static HttpRequestHeaders AddSchemaDiscoveryFlag(this HttpRequestHeaders headers, bool enabled)
        {
            headers.Add("X-UIPATH-FEATURE-FLAG-SCHEMA-DISCOVERY", enabled.ToString());

            return headers;
        }

        public static HttpRequestHeaders AddComputerVisionMetadata(this HttpRequestHeaders headers, double megapixels)
        {
            // InvariantCulture keeps a decimal point, so 2.5 is sent as "2.5" even under a
            // comma-decimal locale; unlike the OCR variant, this one keeps the fraction.
            var metadataModel = new
            {
                Megapixels = megapixels.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };
            string data = metadataModel.ToJson().ToBase64();

            headers.Add("X-UIPATH-Metadata", data);

            return headers;
        }
    }
}
