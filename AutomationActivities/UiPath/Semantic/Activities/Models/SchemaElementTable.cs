/*
 * Models an extracted table as a list of rows plus a lazily computed, cached list of column keys.
 * Every row added goes through AddRow, which points each cell's Table at this table and clears the
 * column cache. GetColumns rebuilds the cache from the rows on demand. GetRow and GetRows project
 * the rows onto that column order and fill gaps with placeholder cells. AddNewColumn and
 * RemoveColumn rewrite rows while keeping the cache consistent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;

namespace UiPath.Semantic.Activities.Models;

internal class SchemaElementTable : ICloneableByKey<SchemaElementTable>
{
    public const string DefaultName = "Table";

    private List<SchemaElementRow> _rows = new List<SchemaElementRow>();
    private List<string> _columns;

    public SchemaElementTable(string key, IRawElement rawElement = default)
    {
        Key = key;
        RawElement = rawElement;
    }

    public string Key { get; init; }

    [JsonProperty("Rows")]
    public List<SchemaElementRow> RawRows
    {
        get => _rows;
        // Deserialization routes every incoming row through AddRow, so cells get their Table
        // back-reference even though Table is not serialized.
        init => value?.ForEach(AddRow);
    }

    [JsonIgnore]
    public IRawElement RawElement { get; }

    public Rectangle? Bounds { get; set; }

    public void AddRow(SchemaElementRow row)
    {
        _rows.Add(row);

        foreach (SchemaElementCell cell in row.Elements)
            cell.Table = this;

        // Clearing the cache forces GetColumns to recompute, because the new row may bring new
        // keys.
        _columns = null;
    }

    public void AddRows(IEnumerable<SchemaElementRow> rows)
    {
        foreach (SchemaElementRow row in rows)
            AddRow(row);
    }

    /// <summary>
    /// Returns one cell per column in GetColumns order. A missing key, or a rowNumber at or past
    /// the row count, yields a new empty cell bound to this table. A negative rowNumber passes the
    /// bounds check and the list indexer throws.
    /// </summary>
    public IEnumerable<SchemaElementCell> GetRow(int rowNumber)
    {
        List<SchemaElementCell> result = new List<SchemaElementCell>();
        IEnumerable<SchemaElementCell> cells = rowNumber < _rows.Count ? _rows[rowNumber].Elements : Array.Empty<SchemaElementCell>();

        // cells should be in the same order as the columns
        foreach (string column in GetColumns())
            result.Add(cells.FirstOrDefault(e => e.Key == column) ?? new SchemaElementCell(column) { Table = this, RawElement = new TableColumnRawElement(column) });

        return result.ToArray();
    }

    public IEnumerable<SchemaElementCell[]> GetRows()
    {
        for (int i = 0; i < GetRowCount(); ++i)
            yield return GetRow(i).ToArray();
    }

    public int GetRowCount() => _rows.Count;

    /// <summary>
    /// Drops the column from every row and from the cached column list. If the cache was never
    /// built it stays null, so the zero-column reset only applies once columns were computed.
    /// </summary>
    public void RemoveColumn(string columnName)
    {
        _rows.ForEach(r => r.Remove(columnName));
        _columns?.Remove(columnName);

        // if there are no columns remove all rows
        if (_columns?.Count == 0)
        {
            _rows = new List<SchemaElementRow>();
            return;
        }

        // iterate from bottom to top, remove empty rows
        List<SchemaElementRow> toRemove = new List<SchemaElementRow>();
        // Only trailing blank rows are removed. For example, values ["x"], [""], [" "] lose the
        // last two, but a blank row above "x" stays. A row with no cells counts as blank.
        for (int i = _rows.Count - 1; i >= 0; --i)
        {
            if (!_rows[i].Elements.All(e => e.Value.IsNullOrWhiteSpace()))
                break;

            toRemove.Add(_rows[i]);
        }

        toRemove.ForEach(r => _rows.Remove(r));
    }

    /// <summary>
    /// Collects the first cell seen for each distinct key, scanning rows top to bottom. It orders
    /// them with GetOrderedByPosition and caches the keys until the next AddRow.
    /// </summary>
    public IEnumerable<string> GetColumns()
    {
        if (_columns != null)
            return _columns;

        HashSet<string> columnSet = new HashSet<string>();
        List<SchemaElementCell> columnCells = new List<SchemaElementCell>();
        foreach (SchemaElementRow row in _rows)
        {
            foreach (SchemaElementCell cell in row.Elements)
            {
                if (columnSet.Contains(cell.Key))
                    continue;

                columnCells.Add(cell);
                columnSet.Add(cell.Key);
            }
        }

        IEnumerable<SchemaElementCell> columns = columnCells.GetOrderedByPosition();
        _columns = columns.GetOrderedByPosition().Select(e => e.Key).ToList();
        return _columns;
    }

    /// <summary>
    /// Appends one column whose cells come in row order. The result has as many rows as the longer
    /// of the existing rows and the new cells. For example, with 2 existing rows and 3 new cells,
    /// row 3 gets key-only copies of row 1's keys plus the third cell. With 3 rows and 2 cells, row
    /// 3 gets an empty cell for the new column.
    /// </summary>
    public void AddNewColumn(SchemaElementCell[] newColumnCells)
    {
        if (!newColumnCells.Any())
            return;

        // all the new column cells must belong to the same column -> have the same key
        string columnName = newColumnCells.First().Key;
        if (newColumnCells.Any(c => c.Key != columnName))
            throw new InvalidOperationException("All new column cells must belong to the same column");

        // create new rows by adding the new columns
        List<SchemaElementRow> newRows = new List<SchemaElementRow>();
        // GetRows pads each row to the full column set, so every rebuilt row carries every
        // existing column.
        SchemaElementCell[][] existingRows = GetRows().ToArray();
        int existingRowCount = existingRows.Length;
        int newCellCount = newColumnCells.Length;
        int totalRowCount = Math.Max(existingRowCount, newCellCount);
        for (int i = 0; i < totalRowCount; ++i)
        {
            List<SchemaElementCell> cells = new List<SchemaElementCell>();

            if (i < existingRowCount)
            {
                // extend existing row with new column cell or empty cell if there is no value for this row
                cells = existingRows[i].ToList();
            }
            else if (existingRows.Any())
            {
                // copy the keys of the first row with empty values
                cells = existingRows[0].Select(c => SchemaElementCell.KeyOnly(c.Key)).ToList();
            }

            cells.Add(i < newCellCount ? newColumnCells[i] : SchemaElementCell.KeyOnly(columnName));

            newRows.Add(new SchemaElementRow(cells));
        }

        // Rebuilding through ReplaceRows re-binds cells to this table and invalidates the column
        // cache.
        ReplaceRows(newRows);
    }

    /// <summary>
    /// The clone receives the same row objects, and AddRow sets every one of their cells' Table to
    /// the clone.
    /// </summary>
    public SchemaElementTable CloneByKey(string key)
    {
        SchemaElementTable clone = new SchemaElementTable(key, RawElement);
        clone.AddRows(_rows);
        clone.Bounds = Bounds;

        return clone;
    }

    public static SchemaElementTable From(string key, IEnumerable<SchemaElementRow> rows, IRawElement rawElement = default)
    {
        SchemaElementTable table = new SchemaElementTable(key, rawElement);
        table.AddRows(rows);
        // Rows are added first so that RemoveEmptyColumns sees the complete table.
        table.RemoveEmptyColumns();
        return table;
    }

    private void ReplaceRows(IEnumerable<SchemaElementRow> rows)
    {
        _rows = new List<SchemaElementRow>();
        AddRows(rows);
    }
}
