/*
 * Converts between Google API GridRange objects and the local CellRange record and does rectangle
 * geometry on them: containment, intersection, overlap tests and bounding-box unions. All bounds
 * are treated as half-open, with an inclusive start and an exclusive end, so ranges that only
 * share an edge never intersect. The GridRange overloads need all four indices set and otherwise
 * return null or false. Results take their sheet name from the CellRange argument, or from the
 * second argument when both are CellRanges.
 */
using Google.Apis.Sheets.v4.Data;
using UiPath.Semantic.Activities.Services.GoogleSheets.Models;

namespace UiPath.Semantic.Activities.Services.GoogleSheets.Helpers;

static class RangeHelpers
{    
    /// <summary>
    /// Missing start indices become 0 and missing end indices become int.MaxValue, so a GridRange
    /// open to the right or bottom turns into a range that reaches as far as an int allows.
    /// </summary>
    public static CellRange ToCellRange (GridRange range, string sheet = null)
    {
        return new CellRange (sheet)
        {
            Start = new CellAddress ((int)(range.StartColumnIndex ?? 0), (int)(range.StartRowIndex ?? 0)),
            Stop = new CellAddress ((int)(range.EndColumnIndex ?? int.MaxValue), (int)(range.EndRowIndex ?? int.MaxValue))
        };
    }

    public static bool Contains (this GridRange range, int? column, int? row = null)
    {
        bool isInRows = true;
        // A null start row or a null row argument skips the row test and counts as inside. A null
        // EndRowIndex leaves the range unbounded below, so with rows 2–5, row 4 is inside and row
        // 5 is not.
        if (range.StartRowIndex != null && row != null)
        {
            isInRows = range.StartRowIndex <= row && (range.EndRowIndex == null || row < range.EndRowIndex);
        }

        bool isInColumns = true;
        if (range.StartColumnIndex != null && column != null)
        {
            isInColumns = range.StartColumnIndex <= column && column < range.EndColumnIndex;
        }

        return isInRows && isInColumns;
    }

    public static bool Contains (CellRange first, CellRange second)
    {
        // Second lies wholly inside first exactly when clipping it to first changes nothing. An
        // empty second range has a null intersection, so it is never contained.
        var intersection = Intersection (first, second);

        return intersection != null
            && intersection.Start.Column == second.Start.Column
            && intersection.Start.Row == second.Start.Row
            && intersection.Columns == second.Columns
            && intersection.Rows == second.Rows;
    }

    public static CellRange Intersection (GridRange gridRange, CellRange cellRange)
    {
        // Unlike ToCellRange, open-ended grid ranges are not filled with defaults here; any
        // missing index makes the result null.
        if (gridRange?.StartRowIndex == null || gridRange.StartColumnIndex == null
            || gridRange.EndRowIndex == null || gridRange.EndColumnIndex == null)
        {
            return null;
        }
            

        if (cellRange == null)
        {
            return null;
        }

        // Grid row bounds are used as is, like columns: grid rows 5–10 against cell rows
        // 0–20 give rows 5–10.
        int top = Math.Max (gridRange.StartRowIndex.Value, cellRange.Start.Row);
        int bottom = Math.Min (gridRange.EndRowIndex.Value, cellRange.Stop.Row);

        // Bottom equal to top means the ranges only touch, for example rows 0–5 and 5–8, and that
        // counts as no intersection.
        if (bottom <= top)
        {
            return null;
        }

        int left = Math.Max (gridRange.StartColumnIndex.Value, cellRange.Start.Column);
        int right = Math.Min (gridRange.EndColumnIndex.Value, cellRange.Stop.Column);

        if (right <= left)
        {
            return null;
        }

        return new CellRange (cellRange.Sheet)
        {
            Start = new CellAddress (left, top),
            Stop = new CellAddress (right, bottom)
        };
    }

    public static bool Intersects (this GridRange gridRange, CellRange cellRange)
    {
        if (gridRange?.StartRowIndex == null || gridRange.StartColumnIndex == null
            || gridRange.EndRowIndex == null || gridRange.EndColumnIndex == null)
        {
            return false;
        }


        if (cellRange == null)
        {
            return false;
        }

        // Half-open overlap test: ranges that only touch at an edge do not intersect. Rows are not
        // shifted here, as in Intersection.
        return cellRange.Start.Column < gridRange.EndColumnIndex &&
            gridRange.StartColumnIndex < cellRange.Stop.Column &&
            cellRange.Start.Row < gridRange.EndRowIndex &&
            gridRange.StartRowIndex < cellRange.Stop.Row;
    }

    public static CellRange Union (GridRange gridRange, CellRange cellRange)
    {
        if (gridRange?.StartRowIndex == null || gridRange.StartColumnIndex == null
            || gridRange.EndRowIndex == null || gridRange.EndColumnIndex == null)
        {
            return null;
        }

        if (cellRange == null)
        {
            return null;
        }

        // This is a bounding box, not an area union: grid columns 0–2 with cell columns 5–6 give
        // columns 0–6, gap included.
        int left = Math.Min (gridRange.StartColumnIndex.Value, cellRange.Start.Column);
        int right = Math.Max (gridRange.EndColumnIndex.Value, cellRange.Stop.Column);
        int top = Math.Min (gridRange.StartRowIndex.Value, cellRange.Start.Row);
        int bottom = Math.Max (gridRange.EndRowIndex.Value, cellRange.Stop.Row);

        return new CellRange (cellRange.Sheet)
        {
            Start = new CellAddress (left, top),
            Stop = new CellAddress (right, bottom)
        };
    }

    public static CellRange Union (CellRange first, CellRange second)
    {
        // A null on either side returns the other argument unchanged, so the result can be null
        // only when both are null.
        if (first == null)
        {
            return second;
        }

        if (second == null)
        {
            return first;
        }

        int left = Math.Min (first.Start.Column, second.Start.Column);
        int right = Math.Max (first.Stop.Column, second.Stop.Column);
        int top = Math.Min (first.Start.Row, second.Start.Row);
        int bottom = Math.Max (first.Stop.Row, second.Stop.Row);

        return new CellRange (second.Sheet)
        {
            Start = new CellAddress (left, top),
            Stop = new CellAddress (right, bottom)
        };
    }

    public static CellRange Intersection (CellRange first, CellRange second)
    {
        if (first == null || second == null)
        {
            return null;
        }

        int top = Math.Max (first.Start.Row, second.Start.Row);
        int bottom = Math.Min (first.Stop.Row, second.Stop.Row);

        // Same half-open rule as the GridRange overload: rows 0–5 and 5–8 give top 5 and bottom 5,
        // hence null.
        if (bottom <= top)
        {
            return null;
        }

        int left = Math.Max (first.Start.Column, second.Start.Column);
        int right = Math.Min (first.Stop.Column, second.Stop.Column);

        if (right <= left)
        {
            return null;
        }

        return new CellRange (second.Sheet)
        {
            Start = new CellAddress (left, top),
            Stop = new CellAddress (right, bottom)
        };
    }

    public static bool Intersects (CellRange first, CellRange second)
    {
        if (first == null || second == null)
        {
            return false;
        }

        // This agrees with Intersection: it returns true exactly when Intersection returns a
        // non-null range.
        return second.Start.Column < first.Stop.Column &&
            first.Start.Column < second.Stop.Column &&
            second.Start.Row < first.Stop.Row &&
            first.Start.Row < second.Stop.Row;
    }

    /// <summary>
    /// Stop values map straight to the exclusive End indices. SheetId stays null unless one is
    /// passed.
    /// </summary>
    public static GridRange ToGridData(CellRange selectionRangeStart, int? sheetId = default)
    {
        return new GridRange
        {
            SheetId = sheetId,
            StartRowIndex = selectionRangeStart.Start.Row,
            EndRowIndex = selectionRangeStart.Stop.Row,
            StartColumnIndex = selectionRangeStart.Start.Column,
            EndColumnIndex = selectionRangeStart.Stop.Column
        };
    }
}
