/*
 * Carries the result of detecting a table: spreadsheet and sheet identifiers, header, selection
 * and table ranges, a flag for format-based detection, banding, and a CellInfo array.
 */
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

class DetectedTableInfo
{
    public int SheetId { get; set; }
    public string SheetName { get; set; }
    public string SpreadsheetId { get; set; }
    public CellRange Header { get; set; }
    public CellRange SelectedRange { get; set; }
    public CellRange Table { get; set; }
    public bool UsedFormatDetection { get; set; }
    public BandedRange BandRange { get; set; }
    public CellInfo[] ColumnTypes { get; set; }
}
