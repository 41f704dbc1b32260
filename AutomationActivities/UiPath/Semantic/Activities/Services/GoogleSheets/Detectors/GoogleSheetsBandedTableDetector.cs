/*
 * Builds table info for a selection that touches a Google Sheets banded range. The band's grid
 * bounds become the table. A one-row header range comes from the band's first row when the band
 * defines a header color style, and from the row just above the band otherwise. That candidate is
 * narrowed through GetEffectiveRange and kept only if it holds data or the band declares a header
 * style.
 */
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Detectors
{
    internal class GoogleSheetsBandedTableDetector : BaseGoogleSheetsTableDetector
    {
        private readonly BandedRange _bandedRange;

        public GoogleSheetsBandedTableDetector(IGoogleSheetsApiService service, Sheet sheet, CellRange selection, BandedRange bandedRange)
            : base(service, sheet, selection)
        {
            _bandedRange = bandedRange;
        }

        protected override async Task<DetectedTableInfo> InternalDetectTableAsync(Operation operation, CancellationToken token)
        {
            var tableGridRange = _bandedRange.Range;
            // Sheets grid end indices are exclusive, so Stop is one past the band; e.g.
            // StartRowIndex 3 and EndRowIndex 10 cover rows 3 through 9. The .Value calls require
            // every index to be set.
            CellRange tableRange = new CellRange(Selection.Sheet)
            {
                Start = new CellAddress(tableGridRange.StartColumnIndex.Value, tableGridRange.StartRowIndex.Value),
                Stop = new CellAddress(tableGridRange.EndColumnIndex.Value, tableGridRange.EndRowIndex.Value)
            };

            CellRange headerRange = null;

            if (!HasHeader())
            {
                // Without a styled header, the row above the band is the header candidate; a band
                // starting at row 0 has no such row, so the header stays null.
                if (tableRange.Start.Row > 0)
                {
                    headerRange = new CellRange(Selection.Sheet)
                    {
                        Start = tableRange.Start.Offset(0, -1),
                        Stop = new CellAddress(tableRange.Stop.Column, tableRange.Start.Row)
                    };
                }
            }
            else
            {
                // With a styled header, the band's first row is the header (rows 3 to 4 in the
                // example above) and the table then starts one row lower, at row 4.
                headerRange = new CellRange(Selection.Sheet)
                {
                    Start = tableRange.Start,
                    Stop = new CellAddress(tableRange.Stop.Column, tableRange.Start.Row + 1)
                };
                tableRange = new CellRange(Selection.Sheet)
                {
                    Start = tableRange.Start.Offset(0, 1),
                    Stop = tableRange.Stop
                };
            }

            var header = await GetHeaderAsync(headerRange, token);

            return new DetectedTableInfo
            {
                BandRange = _bandedRange,
                Header = header,
                SelectedRange = Selection,
                Table = tableRange
            };
        }

        private async Task<CellRange> GetHeaderAsync(CellRange tentativeHeaderRange, CancellationToken token)
        {
            if (tentativeHeaderRange == null)
            {
                return null;
            }

            var effectiveHeaderHeight = await GetEffectiveRange(tentativeHeaderRange, token);

            var headerHasData = RowDataHelper.HasData((await Service.GetDataAsync(new[] { effectiveHeaderHeight }, true, token)).Data[0].RowData);
            // A header with a declared style is kept even when empty; an unstyled header row
            // without data is dropped, so the table is reported without one.
            return headerHasData || HasHeader() ? effectiveHeaderHeight : null;
        }

        private bool HasHeader()
        {
            return _bandedRange.RowProperties?.HeaderColorStyle != null;
        }
    }
}
