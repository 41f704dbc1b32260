/*
 * Picks the detector for a selected range. It reads the sheet data for the range and prefers a
 * banded-range detector. It falls back to flood fill when the range has data or overlaps a merge,
 * and returns no detector otherwise. For operations other than Default, a miss triggers one retry
 * with the range widened one row upward, and the returned flag reports that the widened range was
 * used.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Detectors
{
    internal class GoogleSheetsDetectorFactory : IGoogleSheetsDetectorFactory
    {
        private readonly IGoogleSheetsApiService _service;

        public GoogleSheetsDetectorFactory(IGoogleSheetsApiService service)
        {
            _service = service;
        }

        public async Task<Tuple<IGoogleSheetsTableDetector, bool>> GetDetector(CellRange range, Operation operation, CancellationToken token)
        {
            IGoogleSheetsTableDetector detector = await InternalGetDetectorAsync(range, token);

            if (detector != null)
            {
                return new Tuple<IGoogleSheetsTableDetector, bool>(detector, false);
            }

            // Default operations never retry, so a miss returns no detector.
            if (operation == Operation.Default)
            {
                return new Tuple<IGoogleSheetsTableDetector, bool>(null, false);
            }

            token.ThrowIfCancellationRequested();

            // A range starting at the top row cannot be widened upward.
            if (range.Start.Row == 0)
            {
                return new Tuple<IGoogleSheetsTableDetector, bool>(null, false);
            }

            range = new CellRange(range.Sheet)
            {
                Start = range.Start.Offset(0, -1),
                Stop = range.Stop
            };

            detector = await InternalGetDetectorAsync(range, token);

            // The flag is true even when the widened range also yields no detector.
            return new Tuple<IGoogleSheetsTableDetector, bool>(detector, true);
        }

        private async Task<IGoogleSheetsTableDetector> InternalGetDetectorAsync(CellRange range, CancellationToken token)
        {
            var sheet = await _service.GetDataAsync(new[]
            {
                range
            }, true, token);

            // When several banded ranges intersect, the topmost wins, then the leftmost; a missing
            // start index counts as 0, and bands without a range are skipped.
            var bandedRange = sheet.BandedRanges?
                .Where(br => br.Range != null)
                .OrderBy(br => br.Range.StartRowIndex ?? 0)
                .ThenBy(br => br.Range.StartColumnIndex ?? 0)
                .FirstOrDefault(br => RangeHelpers.Intersects(br.Range, range));

            if (bandedRange != null)
            {
                return new GoogleSheetsBandedTableDetector(_service, sheet, range, bandedRange);
            }

            // Flood fill still runs for an empty selection if it overlaps a merged cell region.
            if (!RowDataHelper.HasData(sheet.Data[0].RowData) && sheet.Merges?.Any(m => RangeHelpers.Intersects(m, range)) != true)
            {
                return null;
            }

            return new GoogleSheetsFloodFillDetector(_service, sheet, range);
        }
    }
}
