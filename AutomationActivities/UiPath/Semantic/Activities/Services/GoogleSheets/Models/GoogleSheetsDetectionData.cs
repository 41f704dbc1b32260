/*
 * Detection data for a Google Sheets table. Newtonsoft.Json serializes only Url, DataTable and
 * CellTypes; the UI node and the extracted table info are skipped through JsonIgnore.
 */
using System.Data;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Models;

class GoogleSheetsDetectionData : IDataTableDetectionData
{
    [JsonIgnore]
    public IUiNodeX Node { get; set; }
    [JsonIgnore]
    public ExtractedTableInfo ExtractedTableInfo { get; set; }

    public string Url { get; set; }

    public DataTable DataTable { get; set; }
    public Dictionary<string, DataTableCellTypeInfo> CellTypes { get; set; }
}
