/*
 * Builds schemas from spreadsheet data. CSV sources, given as base64 text or a file path, are
 * parsed in place, cut to the requested range, converted to a Schema and post-processed. Blank
 * base64 text or a path that isn't a CSV file returns null. Excel files and selections are passed
 * straight to the Excel service.
 */
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services;

internal class ExcelExtractorService : BaseExtractor<ExcelExtractSchemaRequest>, IExcelExtractorService
{
    private readonly IExcelService _excelService;

    public ExcelExtractorService(IExcelService excelService)
    {
        _excelService = excelService;
    }

    public Schema? GetSchemaFromCsvBase64(string base64, SheetRangeAddress range)
    {
        if (base64.IsNullOrWhiteSpace())
        {
            return null;
        }

        // The base64 text is decoded into a string before CSV parsing, and PostProcessSchema runs
        // on the result as with the file path.
        var schema = CsvData
            .ReadFromString(base64.FromBase64WithEncoding())
            .GetByRange(range)
            .ToSchema();
        PostProcessSchema(schema);
        return schema;
    }

    public Schema? GetSchemaFromCsvFilePath(string filePath, SheetRangeAddress range)
    {
        if (!filePath.IsCsvFile())
        {
            return null;
        }

        var schema = CsvData
            .ReadFromPath(filePath)
            .GetByRange(range)
            .ToSchema();
        PostProcessSchema(schema);
        return schema;
    }

    public Task<Schema?> GetSchemaFromFilePathAsync(string filePath, SheetRangeAddress range,
        CancellationToken token)
    {
        return _excelService.GetSchemaByFilePathAsync(filePath, range, token);
    }

    protected override Task<Schema?> GetSchemaInternalAsync(ExcelExtractSchemaRequest request, CancellationToken token)
    {
        return _excelService.GetSchemaBySelectionAsync(request.Node, request.RangeAddress, request.Operation, token);
    }
}
