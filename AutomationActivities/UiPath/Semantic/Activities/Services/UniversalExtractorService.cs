using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Client of the semantic server's universal extractor: the images of the indicated data (or its
/// text) are prepared on the server, which answers the fields it reads. Plain text is kept as it
/// is, with no call to the server.
/// </summary>
internal class UniversalExtractorService : BaseExtractor<UniversalExtractorRequest>, IUniversalExtractorService
{
    private readonly IHttpClient _httpClient;
    private readonly IIndicatedDataService _indicatedDataService;

    public UniversalExtractorService(IHttpClientFactory factory, IIndicatedDataService indicatedDataService)
    {
        _indicatedDataService = indicatedDataService;
        _httpClient = factory.Get(HttpClientOptions.Semantic);
    }

    /// <summary>
    /// Builds a schema with no elements and no server call; the indicated text stands in as the
    /// prepare response.
    /// </summary>
    public Schema GetSchema(UniversalExtractorRequest request)
    {
        return new Schema(DetectionType.UniversalExtractor)
        {
            DetectionData = new UniversalExtractorDetectionData
            {
                Type = request.Type,
                PdfInfo = request.PdfInfo,
                DUProjectId = request.DUProjectId,
                IsPrepareFromText = true,
                PrepareResponse = request.IndicatedData?.Text
            }
        };
    }

    protected override async Task<Schema> GetSchemaInternalAsync(UniversalExtractorRequest request, CancellationToken token)
    {
        if (request.Type == UniversalExtractorType.Text)
        {
            return GetSchema(request);
        }

        var data = request.IndicatedData;
        // For the File type with text present, the text is sent instead of images. IndicatedData
        // must be set for every non-Text type.
        var useText = request.Type == UniversalExtractorType.File && !string.IsNullOrWhiteSpace(data.Text);
        var images = useText ? new ImageInfo[0] : await _indicatedDataService.GetImagesAsync(data, token);

        var content = new
        {
            images = images.Select(p => new { base64 = p.Base64 }).ToArray(),
            text = useText ? data.Text : null,
            duProjectId = request.DUProjectId
        }.ToJson(Formatting.None, false, true);

        var message = HttpRequest.CreatePostJson(content, "universalExtractor/prepare");
        message.Headers.AddUniversalExtractorType(request.Type.ToString());
        // Sums the megapixels of all pages; this is 0 when text is sent instead of images.
        message.Headers.AddMegapixels(images.Sum(p => p.Size.GetMegapixelsAsDouble()));

        string prepareResponse;
        // Only HttpRequestException is wrapped; cancellation and other errors propagate unchanged.
        try
        {
            using var response = await _httpClient.SendAsync(message, token);
            response.EnsureSuccessServiceResponse(DetectionType.UniversalExtractor);
            prepareResponse = await response.Content.ReadAsStringAsync();
        }
        catch (HttpRequestException e)
        {
            throw new UniversalExtractorFailedException(e);
        }

        // A missing or non-object "fields" gives null elements. Blank field names are dropped, and
        // a field without "value" gets a null Value.
        var fields = (JsonConvert.DeserializeObject(prepareResponse) as JObject)?.GetValue("fields") as JObject;
        var elements = fields?.Properties()
            .Where(f => !string.IsNullOrWhiteSpace(f.Name))
            .Select(f => new SchemaElement(f.Name) { Value = f.Value.SelectToken("value")?.ToString() })
            .ToArray();

        return new Schema(DetectionType.UniversalExtractor, elements)
        {
            DetectionData = new UniversalExtractorDetectionData
            {
                Type = request.Type,
                PdfInfo = request.PdfInfo,
                ImageBase64 = data.ImageBase64,
                ImageSize = data.ImageSize,
                FilePageRange = data.FilePageRange,
                DUProjectId = request.DUProjectId,
                IsPrepareFromText = useText,
                PrepareResponse = prepareResponse,
                ReceivedPageSizes = images.Select(p => p.Size).ToArray()
            }
        };
    }
}
