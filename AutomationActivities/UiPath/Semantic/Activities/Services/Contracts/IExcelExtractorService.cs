/*
 * Extends the Excel extractor with schema builds scoped by a SheetRangeAddress: synchronously from
 * Base64 CSV or a CSV file, or asynchronously from a file path.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExcelExtractorService : IExtractor<ExcelExtractSchemaRequest>
{
    Schema GetSchemaFromCsvBase64(string base64, SheetRangeAddress range);

    Schema GetSchemaFromCsvFilePath(string filePath, SheetRangeAddress range);

    Task<Schema> GetSchemaFromFilePathAsync(
        string filePath, 
        SheetRangeAddress range, 
        CancellationToken token);
}
