/*
 * Returns a schema saved in the schema history, looked up by the entry id in the indicated data.
 * For a universal-extractor entry whose schema came from disk, the schema is extracted again from
 * the indicated source, and the history entry is updated with the fresh schema. Any other entry
 * returns its stored schema unchanged.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services;

internal class HistoryExtractorService : BaseExtractor<HistoryExtractorSchemaRequest>,
    IHistoryExtractorService
{
    private readonly ISchemaHistoryProvider _schemaHistoryProvider;
    private readonly IUniversalExtractorService _universalExtractorService;

    public HistoryExtractorService(
        ISchemaHistoryProvider schemaHistoryProvider,
        IUniversalExtractorService universalExtractorService)
    {
        _schemaHistoryProvider = schemaHistoryProvider;
        _universalExtractorService = universalExtractorService;
    }

    protected override async Task<Schema> GetSchemaInternalAsync(HistoryExtractorSchemaRequest request, CancellationToken token)
    {
        var entry = _schemaHistoryProvider.GetEntry(request.IndicateData.HistoryEntryId);
        var schema = entry.Schema;

        if (entry.DetectionTypeData.DetectionType == DetectionType.UniversalExtractor && entry.IsSchemaFromDisk)
        {
            // The extractor type is read from the stored schema before it is replaced. The request
            // copies each indicated-data field one by one, including page range and image size.
            schema = await _universalExtractorService.GetSchemaAsync(new UniversalExtractorRequest
            {
                IndicatedData = new IndicatedData
                {
                    Application = request.IndicateData.Application,
                    Node = request.IndicateData.Node,
                    BrowserType = request.IndicateData.BrowserType,
                    FilePath = request.IndicateData.FilePath,
                    ImageBase64 = request.IndicateData.ImageBase64,
                    ImageSize = request.IndicateData.ImageSize,
                    FilePageRange = request.IndicateData.FilePageRange
                },
                PdfInfo = request.IndicateData.PdfInfo,
                Type = schema.DetectionTypeData.UniversalExtractorType
            }, token);
            // The entry is rewritten with the new schema and false, so the refreshed schema is
            // what the entry holds afterwards.
            await _schemaHistoryProvider.UpdateEntryAsync(
                request.IndicateData.HistoryEntryId,
                SchemaContext.From(request.IndicateData, schema, false));
        }

        return schema;
    }
}
