/*
 * Writes schema-matched data into the sheet. WriteDataAsync asks the data table service for one or
 * more tables, then writes each in turn through a semantic or an isolated writer. The choice
 * follows the IsolatedSelection flag set by GoogleSheetsReader. All writes go through a clone of
 * the extraction info, and only the clone's selected range is moved between tables.
 */
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.Semantic.Activities.Models;
using Google.Apis.Sheets.v4.Data;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Operations
{
    internal class GoogleSheetsWriter
    {
        private readonly IDataTableService _dataTableService;
        private readonly IGoogleSheetsApiService _service;

        public GoogleSheetsWriter(IGoogleSheetsApiService service, IDataTableService dataTableService)
        {
            _service = service;
            _dataTableService = dataTableService;
        }
        public async Task WriteDataAsync(SchemaMatching schema, GoogleSheetsDetectionData detectionData, CancellationToken token)
        {
            var extractionInfo = detectionData.ExtractedTableInfo;
            var res = await _dataTableService.GetDataTablesFromSchemaMatching(schema, token);
            token.ThrowIfCancellationRequested();
            // Moving the selection happens on this clone, so the stored detection data keeps its
            // SelectedRange property.
            var extractedTableInfo = detectionData.ExtractedTableInfo.Clone();
            foreach (var data in res)
            {
                BaseGoogleDataWriter googleDataWriter;
                // The flag is read from the original extraction info, so every table in the loop
                // uses the same kind of writer.
                if (!extractionInfo.IsolatedSelection)
                {
                    googleDataWriter = new GoogleWriteDataSemantic(_service);
                }
                else
                {
                    googleDataWriter = new GoogleWriteDataIsolated(_service);
                }

                await googleDataWriter.WriteDataAsync(data, extractedTableInfo, token);
                // The next table starts below this one, so several tables do not overwrite each
                // other.
                IncreaseAddressRow(extractedTableInfo, data);
            }
        }

        /// <summary>
        /// Moves the selection down by the table's row count plus two. For example, a selection at
        /// row 5 with a 10-row table moves to row 17; the columns stay the same.
        /// </summary>
        private static void IncreaseAddressRow(ExtractedTableInfo extractedTableInfo, System.Data.DataTable table)
        {
            var selectedStart = extractedTableInfo.SelectedRange.Start;
            var selectedEnd = extractedTableInfo.SelectedRange.Stop;
            CellRange newSelectedRange = new(extractedTableInfo.SelectedRange.Sheet)
            {
                Start = new CellAddress(selectedStart.Column, selectedStart.Row + table.Rows.Count + 2),
                Stop = new CellAddress(selectedEnd.Column, selectedEnd.Row + table.Rows.Count + 2)
            };
            extractedTableInfo.SelectedRange = newSelectedRange;
        }
    }
}
