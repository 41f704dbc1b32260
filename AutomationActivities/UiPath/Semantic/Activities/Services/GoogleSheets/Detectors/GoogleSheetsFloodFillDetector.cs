/*
 * Finds the extent of a table around a selection in a Google Sheets sheet by flood-filling
 * connected non-empty cells. InternalDetectTableAsync seeds from the value cells in the selection
 * and runs DetectTableInfo upward, and for Paste also downward. Each pass repeats
 * StepDetectTableFromCells, which fetches a window of rows through GetSheetWithInfo, fills outward
 * from the seeds, and returns the block's bounds, seeds for the next window and per-column cell
 * types. The passes' bounds are unioned, DetectHeaderAsync then picks a header row, and each
 * column takes the first type found from top to bottom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;
using UiPath.Semantic.Activities.Services.GoogleSheets.Services;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Detectors
{
    internal class GoogleSheetsFloodFillDetector : BaseGoogleSheetsTableDetector
    {
        /// <summary>
        /// Number of extra rows each fetched window reaches above the seeds (Up) or below them
        /// (Down).
        /// </summary>
        private const int HeightOfTable = 35;
        /// <summary>
        /// Exclusive column limit of every fetched window, which always starts at column 0.
        /// </summary>
        private const int MaxColumns = 138;
        /// <summary>
        /// Caps the window's seed rows, and ends a Down pass once a window's stop row passes it.
        /// </summary>
        private const int MaxRows = 1000;

        public GoogleSheetsFloodFillDetector(IGoogleSheetsApiService service, Sheet sheet, CellRange selection)
            : base(service, sheet, selection)
        {
        }

        protected override async Task<DetectedTableInfo> InternalDetectTableAsync(Operation operation, CancellationToken token)
        {
            // Never empty: value cells come first, bottom row first, and the selection itself is
            // always last.
            var guessedTableLocation = GetCellAddressWithValues(Sheet, Selection).ToArray();

            var detectTask = DetectTableInfo(TableDetectionDirection.Up, guessedTableLocation, token);

            var detectedTableInfo = await detectTask;

            var tableBounds = detectedTableInfo.Bounds;
            // The Up pass adds one row of types per step, nearest block first, so reversing puts
            // the topmost block first and keeps cellTypes ordered top to bottom before the Down
            // rows are appended.
            var cellTypes = new List<CellInfo[]>(detectedTableInfo.CellTypes.Reverse());

            if (operation == Operation.Paste)
            {
                // Only Paste also searches downward, starting from the same seeds as the Up pass.
                var detectionDownInfo = await DetectTableInfo(TableDetectionDirection.Down, guessedTableLocation, token);
                if (detectionDownInfo?.CellTypes != null)
                {
                    cellTypes.AddRange(detectionDownInfo.CellTypes);
                }

                if (detectionDownInfo?.Bounds is not null)
                {
                    tableBounds = tableBounds is null
                        ? detectionDownInfo.Bounds
                        : RangeHelpers.Union(tableBounds, detectionDownInfo.Bounds);
                }
            }

            // Neither pass reached a value cell, so only the selection is reported, with no header
            // or table.
            if (tableBounds is null)
            {
                return new DetectedTableInfo
                {
                    SelectedRange = Selection,
                    ColumnTypes = Array.Empty<CellInfo>(),
                };
            }

            CellRange header = null;
            // For a multi-row table the start row moves to header.Stop.Row, which is exclusive, so
            // the table begins just below the header. A single-row table is its own header and its
            // bounds stay unchanged.
            if (!tableBounds.IsSingleRow)
            {
                header = await DetectHeaderAsync(tableBounds, token);

                if (header != null)
                {
                    tableBounds = new CellRange(tableBounds.Sheet)
                    {
                        Start = new CellAddress(tableBounds.Start.Column, header.Stop.Row),
                        Stop = tableBounds.Stop
                    };
                }
            }
            else
            {
                header = tableBounds;
            }

            // A pass that found bounds added its row types, so cellTypes is not empty here.
            var headerColCount = cellTypes.Max(c => c.Length);
            // Each column keeps the first non-null CellInfo from top to bottom; the ref lets ??=
            // write straight into the array. Example: rows [null, A] then [B, C] give [B, A].
            var type = new CellInfo[headerColCount];

            cellTypes.ForEach(row =>
            {
                row.ForEachWithIndex((column, idx) =>
                {
                    ref var cell = ref type[idx];
                    cell ??= column;
                });
            });

            return new DetectedTableInfo
            {
                Header = header,
                SelectedRange = Selection,
                Table = tableBounds,
                ColumnTypes = type,
            };
        }

        /// <summary>
        /// Chains steps outward: after the first step, each one is seeded from the previous step's
        /// edge row. It ends when a step reports IsDone, has no next seeds, or finds no block, and
        /// that last empty step adds nothing. Bounds are unioned, and CellTypes gains one
        /// aggregated row per step. If the first step finds nothing, Bounds stays null.
        /// </summary>
        private async Task<TableDetectionInfo> DetectTableInfo(TableDetectionDirection direction, CellRange[] guessedTableCells, CancellationToken token)
        {
            var detectionInfo = new TableDetectionInfo();

            var detectionTask = StepDetectTableFromCells(guessedTableCells, direction, token);

            var batchData = await detectionTask;

            token.ThrowIfCancellationRequested();

            if (batchData.Bounds == null)
                return detectionInfo;

            detectionInfo.CellTypes.Add(batchData.RowCellTypes);
            detectionInfo.Bounds = batchData.Bounds;

            while (!batchData.IsDone && batchData.NextLocations?.Any() == true)
            {
                detectionTask = StepDetectTableFromCells(batchData.NextLocations, direction, token);
                batchData = await detectionTask;
                token.ThrowIfCancellationRequested();
                if (batchData.Bounds == null)
                    break;

                detectionInfo.CellTypes.Add(batchData.RowCellTypes);
                detectionInfo.Bounds = RangeHelpers.Union(detectionInfo.Bounds, batchData.Bounds);
            }


            return detectionInfo;
        }

        private async Task<CellRange> DetectHeaderAsync(CellRange tableRange, CancellationToken token)
        {
            // Spans the table's columns from one row above its start (none at row 0) to start+5,
            // exclusive; e.g. start row 10 gives rows 9 to 14.
            var tentativeHeaderHeight = new CellRange(tableRange.Sheet)
            {
                Start = new CellAddress(tableRange.Start.Column, tableRange.Start.Row + (tableRange.Start.Row > 0 ? -1 : 0)),
                Stop = new CellAddress(tableRange.Stop.Column, tableRange.Start.Row + 5)
            };

            var effectiveHeaderHeight = await GetEffectiveRange(tentativeHeaderHeight, token);

            var sheetInfo = await Service.GetDataAsync(new[] { effectiveHeaderHeight }, includeGridData: true, token);

            // A table at row 0 has no row above it, so its first row is taken as the header.
            if (tableRange.Start.Row == 0)
            {
                effectiveHeaderHeight = new CellRange(tableRange.Sheet)
                {
                    Start = new CellAddress(tableRange.Start.Column, tableRange.Start.Row),
                    Stop = new CellAddress(tableRange.Stop.Column, tableRange.Start.Row + 1),
                };
            }
            else
            {
                // Tests one row at a time from the top and takes the first row that RowHasValues
                // accepts with the 0.8 argument. If none passes, the range from GetEffectiveRange
                // is returned.
                for (int len = sheetInfo.Data[0].RowData.Count, rowNr = 0; rowNr < len; rowNr++)
                {
                    var rowRange = new CellRange(tentativeHeaderHeight.Sheet)
                    {
                        Start = new CellAddress(tentativeHeaderHeight.Start.Column, tentativeHeaderHeight.Start.Row + rowNr),
                        Stop = new CellAddress(tentativeHeaderHeight.Stop.Column, tentativeHeaderHeight.Start.Row + rowNr + 1)
                    };

                    var previousRow = sheetInfo.Data[0].RowData.Skip(rowNr).Take(1);

                    if (RowDataHelper.RowHasValues(rowRange, previousRow, sheetInfo.Merges, 0.8))
                    {
                        effectiveHeaderHeight = rowRange;
                        break;
                    }
                }
            }

            return effectiveHeaderHeight;
        }

        private async Task<TableDetectionStepInfo> StepDetectTableFromCells(CellRange[] locations,
            TableDetectionDirection direction, CancellationToken token)
        {
            var startLocation = locations.First();
            // Fills dataRange before the fetch completes; the cells grid below is sized from it.
            var sheet = await GetSheetWithInfo(locations, direction, out var dataRange, token);
            token.ThrowIfCancellationRequested();

            // Indexed [column, row], relative to dataRange.Start.
            var cells = new CellInfo[dataRange.Columns, dataRange.Rows];

            for (var rowIdx = 0; rowIdx < dataRange.Rows; rowIdx++)
            {
                // RowData can hold fewer rows than the window, and missing rows give null cells.
                var row = sheet.Data[0].RowData.Count <= rowIdx ? null : sheet.Data[0].RowData[rowIdx];

                for (var colIdx = 0; colIdx < dataRange.Columns; colIdx++)
                {
                    if (row?.Values == null || row.Values.Count <= colIdx)
                    {
                        // col not present
                        cells[colIdx, rowIdx] = null;
                    }
                    else
                    {
                        cells[colIdx, rowIdx] = RowDataHelper.GetCellInfo(row.Values[colIdx]);
                    }
                }
            }

            //include cells from groupped cells
            for (int rowIdx = 0; rowIdx < dataRange.Rows; rowIdx++)
            {
                for (int colIdx = 0; colIdx < dataRange.Columns; colIdx++)
                {
                    // An empty cell inside a merge copies the merge's top-left cell, so the whole
                    // merged area counts as filled. Merge indices are nullable, and merges that
                    // start above or left of the window are skipped.
                    if (!RowDataHelper.CellHasValue(cells[colIdx, rowIdx]))
                    {
                        var absoluteColIdx = dataRange.Start.Column + colIdx;
                        var absoluteRowIdx = dataRange.Start.Row + rowIdx;

                        var merge = sheet.Merges?.FirstOrDefault(m => m.Contains(absoluteColIdx, absoluteRowIdx));

                        if (merge != null)
                        {
                            var mergeRowIdx = merge.StartRowIndex - dataRange.Start.Row;
                            var mergeColIdx = merge.StartColumnIndex - dataRange.Start.Column;

                            if (mergeColIdx != null && mergeRowIdx != null &&
                                mergeColIdx >= 0 &&
                                mergeRowIdx >= 0)
                            {
                                cells[colIdx, rowIdx] = cells[mergeColIdx.Value, mergeRowIdx.Value];
                            }
                        }
                    }
                }
            }

            var detectedCells = new List<CellAddress>();
            var cellsToVisit = new Stack<CellAddress>();

            // Only each seed's Start cell is pushed; seeds outside the window or on empty cells
            // are discarded by the checks below.
            locations.ForEach(l => cellsToVisit.Push(l.Start));

            var visited = new bool[dataRange.Columns, dataRange.Rows];

            while (cellsToVisit.Any())
            {
                var cellAddress = cellsToVisit.Pop();

                // Neighbours outside the fetched window, such as column -1, are dropped, so the
                // fill stays inside it.
                if (!dataRange.Contains(cellAddress.Column, cellAddress.Row))
                    continue;

                var colIdx = cellAddress.Column - dataRange.Start.Column;
                var rowIdx = cellAddress.Row - dataRange.Start.Row;

                var cell = cells[colIdx, rowIdx];

                // cell out of table
                if (visited[colIdx, rowIdx] || !RowDataHelper.CellHasValue(cell))
                    continue;

                // Marking before pushing neighbours stops the fill from revisiting cells and
                // looping forever.
                visited[colIdx, rowIdx] = true;
                detectedCells.Add(cellAddress);

                cellsToVisit.Push(cellAddress.Offset(-1, 0));
                cellsToVisit.Push(cellAddress.Offset(1, 0));
                cellsToVisit.Push(cellAddress.Offset(0, -1));
                cellsToVisit.Push(cellAddress.Offset(0, 1));
            }
            // No seed reached a value cell: null bounds and IsDone end the pass.
            if (!detectedCells.Any())
            {
                return new TableDetectionStepInfo()
                {
                    Bounds = null,
                    IsDone = true,
                    NextLocations = null,
                    RowCellTypes = null,
                };
            }

            // Stop is exclusive. Example: filled cells in columns 2 to 4 and rows 5 to 7 give
            // Start (2,5) and Stop (5,8).
            var bounds = new CellRange(startLocation.Sheet)
            {
                Start = new CellAddress(
                    detectedCells.Min(rc => rc.Column),
                    detectedCells.Min(rc => rc.Row)
                ),
                Stop = new CellAddress(
                    detectedCells.Max(rc => rc.Column) + 1,
                    detectedCells.Max(rc => rc.Row) + 1
                )
            };

            // Cells on the edge row in the search direction seed the next step. Stop.Row is
            // exclusive, so for Down the seeds are taken from the last row inside the block.
            var newStartLocations = detectedCells
                .Where(rc => rc.Row == (direction == TableDetectionDirection.Up ? bounds.Start.Row : bounds.Stop.Row - 1))
                .Select(cellAddr => new CellRange(startLocation.Sheet)
                {
                    Start = cellAddr,
                    Stop = cellAddr.Offset(1, 1),
                })
                .ToArray();

            bool stop;
            switch (direction)
            {
                // Up stops when the block's top lies below the window's top, since a gap separates
                // it from the rows above, or when the window already starts at row 0.
                case TableDetectionDirection.Up:
                    stop = bounds.Start.Row != dataRange.Start.Row || dataRange.Start.Row == 0;
                    break;
                case TableDetectionDirection.Down:
                    // Down stops once the block ends before the bottom of the fetched window, or
                    // the window already passes MaxRows. Filling the window to its last row means
                    // the table may continue below.
                    stop = bounds.Stop.Row != dataRange.Stop.Row || dataRange.Stop.Row > MaxRows;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            // Start is relative to the window, while Stop holds the width and height, not a
            // corner. Example: columns 2 to 4, rows 5 to 7 in a window starting at row 0 give
            // Start (2,5) and Stop (3,3).
            var aggregateBounds = new CellRange(bounds.Sheet)
            {
                Start = new CellAddress(bounds.Start.Column - dataRange.Start.Column, bounds.Start.Row - dataRange.Start.Row),
                Stop = new CellAddress(bounds.Columns, bounds.Rows)
            };

            var aggregatedTypes = AggregateCellTypes(cells, aggregateBounds, direction);

            return new TableDetectionStepInfo
            {
                Bounds = bounds,
                IsDone = stop,
                NextLocations = newStartLocations,
                RowCellTypes = aggregatedTypes
            };
        }

        /// <summary>
        /// Builds one CellInfo per block column from the first cell with a non-blank Pattern or
        /// Type, copying only those two fields. Up scans rows bottom to top and Down scans top to
        /// bottom, so the row nearest the seeds wins. Columns with no such cell stay null.
        /// </summary>
        private CellInfo[] AggregateCellTypes(CellInfo[,] cells, CellRange aggregateBounds, TableDetectionDirection direction)
        {
            var maxH = cells.GetLength(1);
            var rowCellTypes = new CellInfo[aggregateBounds.Stop.Column];

            IEnumerable<int> GetRange()
            {
                return direction == TableDetectionDirection.Up
                    ? Enumerable.Range(0, maxH).Skip(aggregateBounds.Start.Row).Take(aggregateBounds.Stop.Row).Reverse()
                    : Enumerable.Range(0, maxH).Skip(aggregateBounds.Start.Row).Take(aggregateBounds.Stop.Row).ToList();
            }

            GetRange().ForEach(rowIdx =>
            {
                for (var colIdx = 0; colIdx < aggregateBounds.Stop.Column; colIdx++)
                {
                    var cell = cells[colIdx + aggregateBounds.Start.Column, rowIdx];

                    if (rowCellTypes[colIdx] is null &&
                        (!string.IsNullOrWhiteSpace(cell?.Pattern) ||
                        !string.IsNullOrWhiteSpace(cell?.Type)))
                    {
                        rowCellTypes[colIdx] = new CellInfo
                        {
                            Type = cell.Type,
                            Pattern = cell.Pattern
                        };
                    }
                }
            });

            return rowCellTypes;
        }

        /// <summary>
        /// Returns the Task instead of being async because async methods cannot have out
        /// parameters, which lets dataRange be set before the fetch finishes. Seed rows are clamped
        /// to 0..MaxRows. Example: seeds in row 40 (Stop 41) give rows 5 to 41 for Up and rows 40
        /// to 75 for Down.
        /// </summary>
        private Task<Sheet> GetSheetWithInfo(CellRange[] points, TableDetectionDirection direction, out CellRange dataRange, CancellationToken token)
        {
            var startLocation = points.First();

            var minCol = 0;
            var maxCol = MaxColumns;

            var currentMinRow = Math.Max(points.Min(rc => rc.Start.Row), 0);
            var currentMaxRow = Math.Min(points.Max(rc => rc.Stop.Row), MaxRows);
            if (direction == TableDetectionDirection.Up)
            {
                dataRange = new CellRange(startLocation.Sheet)
                {
                    Start = new CellAddress(minCol, Math.Max(currentMinRow - HeightOfTable, 0)),
                    Stop = new CellAddress(maxCol, currentMaxRow + 1)
                };
            }
            else
            {
                dataRange = new CellRange(startLocation.Sheet)
                {
                    Start = new CellAddress(minCol, currentMinRow),
                    Stop = new CellAddress(maxCol, currentMaxRow + HeightOfTable)
                };
            }

            return Service.GetDataAsync(new[] { dataRange }, includeGridData: true, token);
        }

        /// <summary>
        /// For a multi-cell selection, yields a one-cell range for each value cell in sheet, bottom
        /// row first, treating row and column indices as offsets from the selection start. A
        /// single-cell selection yields only itself.
        /// </summary>
        private static IEnumerable<CellRange> GetCellAddressWithValues(Sheet sheet, CellRange selection)
        {
            // compute visitable addresses
            if (!selection.IsSingleColumn || !selection.IsSingleRow)
            {
                for (var rowIdx = sheet.Data[0].RowData.Count - 1; rowIdx >= 0; rowIdx--)
                {
                    var row = sheet.Data[0].RowData[rowIdx];

                    if (row.Values != null)
                    {
                        for (var colIdx = 0; colIdx < row.Values.Count; colIdx++)
                        {
                            if (RowDataHelper.CellHasValue(RowDataHelper.GetCellInfo(row.Values[colIdx])))
                            {
                                var cellAddress = new CellAddress(selection.Start.Column + colIdx, selection.Start.Row + rowIdx);

                                yield return new CellRange(selection.Sheet)
                                {
                                    Start = cellAddress,
                                    Stop = cellAddress.Offset(1, 1)
                                };
                            }
                        }
                    }
                }
            }

            yield return selection;
        }
    }
}
