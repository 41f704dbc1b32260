/*
 * Reads a table found around a selected Google Sheets range into a DataTable. GetRangeDataAsync
 * stamps the sheet name on the range, gets a detector from the factory and runs table detection.
 * For Read it narrows the detected table to the selection, optionally highlights the result, then
 * calls ToDataTable. ToDataTable fetches the body and header ranges in one request, so the order
 * of sheet.Data (body at 0, header at 1) is what the row helpers rely on. A two-column table can
 * come back as a one-row table whose names come from its first column, and repeated header names
 * get a numeric suffix.
 */
using static UiPath.Semantic.Activities.Enums.Operation;
using DataTable = System.Data.DataTable;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.GoogleSheets.Detectors;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using Google.Apis.Sheets.v4.Data;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Operations;

internal class GoogleSheetsReader
{
    /// <summary>
    /// Chooses the detector for a range; it may return no detector, in which case nothing is read.
    /// </summary>
    private readonly IGoogleSheetsDetectorFactory _detectorFactory;
    private readonly IGoogleSheetsApiService _service;
    /// <summary>
    /// When set, the final data range is highlighted in the sheet before it is read.
    /// </summary>
    private readonly bool _showTableDetection;

    public GoogleSheetsReader(IGoogleSheetsDetectorFactory detectorFactory, IGoogleSheetsApiService service, bool showTableDetection)
    {
        _detectorFactory = detectorFactory;
        _service = service;
        _showTableDetection = showTableDetection;
    }
    /// <summary>
    /// Each early return leaves DataTable null, so callers must check it rather than expect an
    /// empty table.
    /// </summary>
    public async Task<ExtractedTableInfo> GetRangeDataAsync(CellRange parsedRange, Operation operation, CancellationToken token)
    {
        ExtractedTableInfo extractedTableInfo = new()
        {
            SelectedRange = parsedRange,
            DataTable = null,
            IsolatedSelection = true
        };
        if(parsedRange == null)
        {
            return extractedTableInfo;
        }
        // This changes the caller's CellRange object, not a copy, so the caller's range also
        // carries the service's sheet name afterwards.
        parsedRange.Sheet = _service.SheetName;
        var detectorTuple = await _detectorFactory.GetDetector(parsedRange, operation, token);
        token.ThrowIfCancellationRequested();
        // With no detector the result stays marked as an isolated selection, which makes
        // GoogleSheetsWriter pick the isolated writer.
        if (detectorTuple?.Item1 == null)
        {
            return extractedTableInfo;
        }
        var detector = detectorTuple.Item1;
        extractedTableInfo.RowAboveSelectionDetected = detectorTuple.Item2;
        // Once a detector exists the selection is treated as part of a table, so
        // GoogleSheetsWriter will choose the semantic writer.
        extractedTableInfo.IsolatedSelection = false;
        if (!extractedTableInfo.IsolatedSelection)
        {
            extractedTableInfo.TableRange = await detector.DetectTableAsync(operation, token);
            token.ThrowIfCancellationRequested();
        }
        if (extractedTableInfo.TableRange?.Table == null)
        {
            return extractedTableInfo;
        }
        if (operation == Read)
        {
            // Read only keeps the part of the detected table that overlaps the selection; a
            // selection outside the table leaves Table null and the result stops here.
            extractedTableInfo.DataRange = AdjustTableInfoWithSelection(extractedTableInfo.TableRange);
            if (extractedTableInfo.DataRange.Table == null)
            {
                return extractedTableInfo;
            }
        }
        else
        {
            // Other operations keep the whole detected table, since writing needs the table's full
            // extent.
            extractedTableInfo.DataRange = extractedTableInfo.TableRange;
        }
        if (_showTableDetection)
        {
            await GoogleSheetsDebugger.HighlightTable(_service, extractedTableInfo.DataRange);
        }
        extractedTableInfo.DataTable = await ToDataTable(extractedTableInfo, operation, token);
        return extractedTableInfo;
    }

    /// <summary>
    /// The ranges list fixes the order of sheet.Data: the body (or cell 0,0 when not reading)
    /// first, then the header or the single-row table. GetHeaderRowData and GetTableRowData index
    /// into that order.
    /// </summary>
    internal async Task<DataTable> ToDataTable(ExtractedTableInfo extractedTableInfo, Operation operation, CancellationToken token)
    {
        DetectedTableInfo originalTableInfo = extractedTableInfo.TableRange;
        DetectedTableInfo effectiveTableInfo = extractedTableInfo.DataRange;
        // For operations other than Read only the single cell at 0,0 is fetched in first place,
        // which keeps the header at index 1.
        var ranges = new List<CellRange> { operation == Read ? effectiveTableInfo.Table : CellRange.SingleCell(0, 0, _service.SheetName) };
        if (originalTableInfo.Header != null)
        {
            ranges.Add(originalTableInfo.Header);
        }
        else if (originalTableInfo.Table.IsSingleRow)
        {
            ranges.Add(originalTableInfo.Table);
        }

        Sheet sheet = await _service.GetDataAsync(ranges, includeGridData: true, token);
        if (operation == Read && TryGetVerticalTable(originalTableInfo, effectiveTableInfo, sheet, out DataTable verticalTable))
        {
            extractedTableInfo.IsVerticalTable = true;
            return verticalTable;
        }

        DataTable table = new();
        var rows = GetTableRowData(sheet, effectiveTableInfo, operation);
        var headerRows = GetHeaderRowData(sheet, effectiveTableInfo, operation);

        // The column count is the widest row, taken from the header rows when there are any. It is
        // null only when every row has null Values or there are no rows.
        int? columns = (headerRows ?? rows).Max(rd => rd.Values?.Count);
        if (columns == null)
        {
            return null;
        }
        // Creating columns
        if (headerRows != null)
        {
            var columnNames = GetHeaderNames(effectiveTableInfo.Table, originalTableInfo.Table, headerRows, sheet.Merges);
            table.CreateColumns(columnNames);
        }
        else
        {
            // With no header rows, one unnamed column is made for each counted column.
            table.CreateColumns(Enumerable.Range(0, columns.Value).Select(_ => (string)null));
        }

        // Adding table values
        if (operation == Read)
        {
            // Rows with no Values, and rows whose cells are all blank or whitespace, are dropped
            // before being added.
            rows.Where(rd => rd.Values != null).Select(rd => rd.Values.Select(RowDataHelper.GetCellValue)).Where(values => values.Any(v => !string.IsNullOrWhiteSpace(v))).ForEach(values => table.Rows.Add(values.Cast<object>().ToArray()));
        }

        if (operation == Read)
        {
            table.RemoveEmptyColumns(true);
        }
        // For operations other than Read no rows are added, so the table carries only the column
        // layout.
        return table;
    }

    /// <summary>
    /// Builds a one-row table in which each sheet row gives a column: its first cell is the name
    /// and its second cell is the value. For example, rows "Name | Ann" and "Age | 30" give columns
    /// Name and Age with the single row Ann, 30.
    /// </summary>
    private bool TryGetVerticalTable(DetectedTableInfo originalTableInfo, DetectedTableInfo effectiveTableInfo, Sheet sheet, out DataTable verticalTable)
    {
        verticalTable = null;
        if (!IsVerticalTable(originalTableInfo, effectiveTableInfo))
        {
            return false;
        }

        DataTable table = new();
        Dictionary<string, int> headerCount = new();

        // When the header was fetched as the second range, its rows go first, so header pairs come
        // before body pairs in column order.
        IList<RowData> rows = sheet.Data.Count == 2 && originalTableInfo.Header != null
            ? sheet.Data[1].RowData.Concat(sheet.Data[0].RowData).ToList()
            : sheet.Data[0].RowData;

        string[] headers = rows
            .Select(rc => rc.Values?[0])
            .Select(val =>
            {
                // A row without a first cell gives an unnamed column, and repeated names are
                // suffixed by GetHeaderName.
                return val == null
                    ? null
                    : GetHeaderName(headerCount, RowDataHelper.GetCellValue(val));
            }).ToArray();

        string[] values = rows
            .Select(rc => rc.Values?.ElementAtOrDefault(1)).Select(RowDataHelper.GetCellValue)
            .ToArray();

        // create columns
        headers.ForEach(h =>
        {
            if (h == null)
            {
                table.Columns.Add();
            }
            else
            {
                table.Columns.Add(h);
            }
        });

        // There is one value per sheet row, the same count as the headers, so the array fills
        // exactly one row.
        table.Rows.Add(values);
        verticalTable = table;
        return true;
    }

    /// <summary>
    /// A table counts as vertical only when both the detected and the narrowed tables are two
    /// columns wide and start at the same column.
    /// </summary>
    private static bool IsVerticalTable(DetectedTableInfo originalTableInfo, DetectedTableInfo effectiveTableInfo)
    {
        if (originalTableInfo.Table.Columns != 2
            || effectiveTableInfo.Table.Columns != 2)
        {
            return false;
        }

        // A header found by banding or format detection marks an ordinary horizontal table.
        if ((originalTableInfo.BandRange != null || originalTableInfo.UsedFormatDetection) && originalTableInfo.Header != null)
        {
            return false;
        }

        if (effectiveTableInfo.Table.Columns != 2)
        {
            return false;
        }

        if (effectiveTableInfo.Table.Start.Column != originalTableInfo.Table.Start.Column)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Copies the sheet ids and the selection, limits the header to the columns shared with the
    /// selection, and makes the table the intersection of table and selection.
    /// </summary>
    private static DetectedTableInfo AdjustTableInfoWithSelection(DetectedTableInfo tableInfo)
    {
        DetectedTableInfo result = new()
        {
            SheetId = tableInfo.SheetId,
            SheetName = tableInfo.SheetName,
            SpreadsheetId = tableInfo.SpreadsheetId,
            SelectedRange = tableInfo.SelectedRange
        };

        // Example: table columns 2..8 and selection columns 4..6 give headerStartX 4 and
        // headerEndX 6, while the header keeps its own rows.
        var headerStartX = Math.Max(tableInfo.SelectedRange.Start.Column, tableInfo.Table.Start.Column);
        var headerEndX = Math.Min(tableInfo.SelectedRange.Stop.Column, tableInfo.Table.Stop.Column);

        if (tableInfo.Header != null)
        {
            result.Header = new CellRange(tableInfo.Table.Sheet)
            {
                Start = new CellAddress(headerStartX, tableInfo.Header.Start.Row),
                Stop = new CellAddress(headerEndX, tableInfo.Header.Stop.Row)
            };
        }
        result.Table = RangeHelpers.Intersection(tableInfo.Table, tableInfo.SelectedRange);
        if (tableInfo.ColumnTypes != null)
        {
            var startColumn = headerStartX - tableInfo.Table.Start.Column;
            // Continuing the example, Skip(4 - 2 = 2) drops the types of columns 2 and 3, and
            // Take(6 - 4 = 2) keeps two types.
            result.ColumnTypes = tableInfo.ColumnTypes.Skip(startColumn).Take(headerEndX - headerStartX).ToArray();
        }
        return result;
    }

    /// <summary>
    /// startColumn is the offset of the narrowed range inside the full table row, so names are cut
    /// to the selected columns. The header rows go to GetRowValues in reverse order, together with
    /// the sheet's merges.
    /// </summary>
    private static IEnumerable<string> GetHeaderNames(CellRange effectiveRange, CellRange rowRange, IList<RowData> rowCollection, IList<GridRange> merges)
    {
        var startColumn = effectiveRange.Start.Column - rowRange.Start.Column;
        var count = effectiveRange.Columns;
        var headers = new Dictionary<string, int>();

        return RowDataHelper
            .GetRowValues(rowRange, rowCollection.Reverse(), merges)
            .Skip(startColumn)
            .Take(count)
            .Select(ci => ci?.Value != null ? GetHeaderName(headers, ci.Value) : null);

    }

    /// <summary>
    /// The first use of a name is kept as it is; later repeats get a counter. For example "Qty",
    /// "Qty", "Qty" become "Qty", "Qty 1", "Qty 2".
    /// </summary>
    private static string GetHeaderName(Dictionary<string, int> headers, string newHeader)
    {
        if (headers.ContainsKey(newHeader))
        {
            return $"{newHeader} {++headers[newHeader]}";
        }
        else
        {
            headers[newHeader] = 0;
        }
        return newHeader;
    }

    private IList<RowData> GetHeaderRowData(Sheet sheet, DetectedTableInfo effectiveTableInfo, Operation operation)
    {
        if (effectiveTableInfo.Header == null)
        {
            // With no header, a single-row table reuses the second fetched range as its header,
            // when ToDataTable added it at index 1.
            return effectiveTableInfo.Table.IsSingleRow && sheet.Data.Count > 1 ? sheet.Data[1].RowData : null;
        }

        if (operation == Paste)
        {
            // Paste fetched its header first when only one range came back, so in that case the
            // header is at index 0.
            return sheet.Data.Count == 1 ? sheet.Data[0].RowData : sheet.Data[1].RowData;
        }
        else
        {
            // Read with a header always added the header as the second range.
            return sheet.Data[1].RowData;
        }
    }

    /// <summary>
    /// Paste builds only columns, so it needs no body rows.
    /// </summary>
    private IList<RowData> GetTableRowData(Sheet sheet, DetectedTableInfo effectiveTableInfo, Operation operation)
    {
        return operation == Paste ? null : sheet.Data[0].RowData;
    }
}
