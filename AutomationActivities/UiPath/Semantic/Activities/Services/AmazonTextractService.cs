using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Client of the semantic server's key-value extraction: the images of the indicated element,
/// file or image are sent, and each key that the server reads becomes a schema element.
/// </summary>
internal class AmazonTextractService : BaseExtractor<AmazonTextractRequest>, IAmazonTextractService
{
    private readonly IHttpClient _httpClient;
    private readonly IIndicatedDataService _indicatedDataService;
    private readonly ITaggedLogger _logger;

    public AmazonTextractService(IHttpClientFactory factory, IIndicatedDataService indicatedDataService, ITaggedLoggerFactory loggerFactory)
    {
        _indicatedDataService = indicatedDataService;
        _httpClient = factory.Get(HttpClientOptions.Semantic);
        // TryCreate may leave the logger null, which is why every log call goes through a null
        // check.
        loggerFactory.TryCreate(nameof(AmazonTextractService), out _logger);
    }

    protected override async Task<Schema> GetSchemaInternalAsync(AmazonTextractRequest request, CancellationToken token)
    {
        var images = await _indicatedDataService.GetImagesAsync(new IndicatedData
        {
            Node = request.Node,
            BrowserType = request.BrowserType,
            FilePath = request.FilePath,
            FilePageRange = request.FilePageRange,
            ImageBase64 = request.ImageBase64,
            ImageSize = request.ImageSize
        }, token);

        // Only each image's Base64 is sent, as an "images" array in the order the indicated data
        // service returned them.
        var content = new { images = images.Select(p => new { base64 = p.Base64 }).ToArray() }.ToJson(Formatting.None, false, true);
        var message = HttpRequest.CreatePostJson(content, "processKeyValue");
        // The header carries the megapixel total of all images in the request.
        message.Headers.AddMegapixels(images.Sum(p => p.Size.GetMegapixelsAsDouble()));

        using var response = await _httpClient.SendAsync(message, token);
        response.EnsureSuccessServiceResponse(DetectionType.KeyValue);
        var body = await response.Content.ReadAsStringAsync();

        // A body that is not a JSON object, or has no "fields" object, leaves the elements null;
        // keys with blank names are dropped, and a field without a "value" token gets a null
        // value.
        var fields = (JsonConvert.DeserializeObject(body) as JObject)?.GetValue("fields") as JObject;
        var elements = fields?.Properties()
            .Where(f => !string.IsNullOrWhiteSpace(f.Name))
            .Select(f => new SchemaElement(f.Name) { Value = f.Value.SelectToken("value")?.ToString() })
            .ToArray();
        _logger?.Debug?.Write($"Key-value extraction read {elements?.Length ?? 0} keys from {images.Length} images");

        return new Schema(DetectionType.KeyValue, elements);
    }
}
