/*
 * Writes a DataTable at the selected cell without regard to any detected table. The values go in
 * one batch update using USER_ENTERED, so Sheets parses them as if they were typed by hand.
 */
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Operations
{
    internal class GoogleWriteDataIsolated : BaseGoogleDataWriter
    {
        public GoogleWriteDataIsolated(IGoogleSheetsApiService service) : base(service)
        {
        }

        public override async Task WriteDataAsync(System.Data.DataTable table, ExtractedTableInfo extractedTableInfo, CancellationToken token)
        {
            var valuesRequst = GetIsolatedPasteRequest(table, extractedTableInfo);
            BatchUpdateValuesRequest batchUpdateValuesRequst = new()
            {
                Data = new List<ValueRange>() { valuesRequst },
                ValueInputOption = "USER_ENTERED",
            };
            await Service.UpdateDataAsync(batchUpdateValuesRequst, token);
        }
        /// <summary>
        /// The target starts at the selection's top-left cell and reaches the column count plus one
        /// to the right and the row count plus one down. For example, a start at column 2, row 3
        /// with 3 columns and 4 rows gives a stop at column 6, row 8.
        /// </summary>
        protected ValueRange GetIsolatedPasteRequest(System.Data.DataTable table, ExtractedTableInfo extractionInfo)
        {
            var selected = extractionInfo.SelectedRange;
            CellRange originalRange = new(selected.Sheet)
            {
                Start = new CellAddress(selected.Start.Column, selected.Start.Row),
                Stop = new CellAddress(selected.Start.Column + table.Columns.Count + 1, selected.Start.Row + table.Rows.Count + 1),
            };

            return new ValueRange()
            {
                MajorDimension = "ROWS",
                Range = SheetsRangeConverter.ToString(originalRange),
                Values = GetValuesFromDataTable(table, true)
            };
        }
    }
}
