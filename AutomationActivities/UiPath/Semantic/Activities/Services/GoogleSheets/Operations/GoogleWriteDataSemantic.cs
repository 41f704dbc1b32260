/*
 * Writes data into a table that GoogleSheetsReader detected. The table read earlier is merged with
 * the schema table, so columns missing from the sheet are added. The merged data is then written
 * just below the table's last row when the selection touches a header or a row above it was
 * detected, and at the selection's row otherwise. TryUpdateBanding works out whether a banded
 * range must grow to cover the new bottom row and builds the request for that.
 */
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Operations
{
    internal class GoogleWriteDataSemantic : BaseGoogleDataWriter
    {
        public GoogleWriteDataSemantic(IGoogleSheetsApiService service) : base(service)
        {
        }

        public override async Task WriteDataAsync(System.Data.DataTable table, ExtractedTableInfo extractedTableInfo, CancellationToken token)
        {
            var semanticPasteRequest = GetSemanticPasteRequest(table, extractedTableInfo);
            BatchUpdateValuesRequest batchUpdateValuesRequst = new()
            {
                Data = new List<ValueRange>() { semanticPasteRequest },
                ValueInputOption = "USER_ENTERED",
            };

            await Service.UpdateDataAsync(batchUpdateValuesRequst, token);
            // Cancellation is checked after the update, so a cancel cannot undo values that were
            // already sent.
            token.ThrowIfCancellationRequested();
        }

        private ValueRange GetSemanticPasteRequest(System.Data.DataTable schemaTable, ExtractedTableInfo extractionInfo)
        {
            var selected = extractionInfo.SelectedRange;
            var tableInfo = extractionInfo.TableRange;
            var data = extractionInfo.DataTable;
            // Merge changes the stored DataTable in place, adding the schema's extra columns and
            // rows to what was read earlier.
            data.Merge(schemaTable, true, System.Data.MissingSchemaAction.Add);
            CellRange originalRange;
            // Writing under the table is chosen when the selection overlaps the narrowed or the
            // full header, or when a row above the selection was detected.
            if (RangeHelpers.Intersects(extractionInfo.DataRange?.Header, selected) || RangeHelpers.Intersects(extractionInfo.TableRange?.Header, selected) || extractionInfo.RowAboveSelectionDetected)
            {
                var tablestart = tableInfo.Table.Start.Column;
                // The width reaches at least the table's right edge, and grows when the merge added
                // more columns.
                var tableEnd = Math.Max(tableInfo.Table.Stop.Column, tablestart + data.Columns.Count);
                // Example: a table that stops at row 10 with 3 merged rows is written over rows 10
                // to 13, starting on the table's last row.
                originalRange = new(selected.Sheet)
                {
                    Start = new CellAddress(tablestart, tableInfo.Table.Stop.Row),
                    Stop = new CellAddress(tableEnd, tableInfo.Table.Stop.Row + data.Rows.Count),
                };
            }
            else
            {
                // With no detected table the write aligns to the selection's own column.
                var tableStartingColumn = tableInfo?.Table?.Start.Column ?? selected.Start.Column;
                originalRange = new(selected.Sheet)
                {
                    Start = new CellAddress(tableStartingColumn, selected.Start.Row),
                    Stop = new CellAddress(tableStartingColumn + data.Columns.Count, selected.Start.Row + data.Rows.Count)
                };
            }

            return new ValueRange()
            {
                Range = SheetsRangeConverter.ToString(originalRange),
                MajorDimension = "ROWS",
                Values = GetValuesFromDataTable(data, false),
            };
        }

        /// <summary>
        /// Returns false when the table has no banding or when the band already reaches the needed
        /// bottom row; otherwise it builds an UpdateBanding request.
        /// </summary>
        private bool TryUpdateBanding(ExtractedTableInfo extractionInfo, System.Data.DataTable data, out Request updateReq)
        {
            updateReq = null;
            var selected = extractionInfo.SelectedRange;
            var tableInfo = extractionInfo.TableRange;
            if (tableInfo?.BandRange == null)
            {
                return false;
            }

            var tableBottom = tableInfo.BandRange.Range.EndRowIndex;
            int neededBottom;
            // The && binds first, so a detected row above the selection selects this branch even
            // when DataRange is null.
            if (extractionInfo.DataRange != null && RangeHelpers.Intersects(extractionInfo.DataRange.Header, extractionInfo.SelectedRange) || extractionInfo.RowAboveSelectionDetected)
            {
                neededBottom = tableInfo.Table.Stop.Row + data.Rows.Count;
            }
            else
            {
                neededBottom = selected.Start.Row + data.Rows.Count;
            }

            // Example: a band ending at row 12 with a table stopping at row 10 and 5 new rows
            // needs row 15, which is beyond 12, so an update is built.
            if (neededBottom <= tableBottom)
            {
                return false;
            }

            var bandRange = tableInfo.BandRange.Range;
            // This edits the band's own range object, which tableInfo.BandRange still holds, so
            // the request sends the new end row. Fields limits the update to endRowIndex.
            bandRange.EndRowIndex = neededBottom;
            updateReq = new Google.Apis.Sheets.v4.Data.Request()
            {
                UpdateBanding = new Google.Apis.Sheets.v4.Data.UpdateBandingRequest()
                {
                    BandedRange = tableInfo.BandRange,
                    Fields = "range.endRowIndex"
                }
            };
            return true;
        }
    }
}
