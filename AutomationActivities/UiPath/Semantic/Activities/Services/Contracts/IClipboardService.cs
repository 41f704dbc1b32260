/*
 * Declares clipboard reads and writes as ClipboardData or raw objects, plus a Try-pattern read of
 * an Excel address and CSV data.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IClipboardService
{
    void SetData(ClipboardData data);

    ClipboardData GetData();

    object GetDataObject();

    void SetDataObject(object data);

    bool TryGetExcelData(out ExcelLinkAddress address, out CsvData csvData);
}
