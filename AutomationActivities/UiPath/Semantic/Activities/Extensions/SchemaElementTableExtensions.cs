/*
 * Extension helpers for SchemaElementTable that prune columns whose cells are all blank and build
 * new tables from a single column or from chosen rows. Both column clones go through
 * CloneByColumn, which reads the column with GetColumnElements and wraps each cell in its own
 * one-cell row. Every clone copies the source key, raw element and bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaElementTableExtensions
{
    /// <summary>
    /// Starts with every column as a candidate and drops a column once any cell under its key holds
    /// non-whitespace text. The columns left over are removed, and their count is returned; for
    /// example, with columns A and B where only A has text, B is removed and 1 is returned.
    /// </summary>
    public static int RemoveEmptyColumns(this SchemaElementTable table)
    {
        ISet<string> columns = table.GetColumns().ToSet();

        foreach (SchemaElementCell[] row in table.GetRows())
        {
            foreach (SchemaElementCell cell in row)
            {
                if (!string.IsNullOrWhiteSpace(cell.Value)) columns.Remove(cell.Key);
            }

            // Stops scanning rows early once every column is known to hold content.
            if (columns.Count == 0) break;
        }

        columns.ForEach(table.RemoveColumn);

        return columns.Count;
    }

    public static SchemaElementCell[] GetColumnElements(this SchemaElementTable table, string columnName)
    {
        // A null table yields an empty array. A row lacking the column contributes
        // FirstOrDefault's default, so the array length equals the row count.
        return table?.GetRows().Select(row => row.FirstOrDefault(e => e.Key == columnName)).ToArray()
               ?? Array.Empty<SchemaElementCell>();
    }

    public static SchemaElementTable ShallowCloneByColumn(this SchemaElementTable table, string column)
    {
        return CloneByColumn(table, column, false);
    }

    public static SchemaElementTable DeepCloneByColumn(this SchemaElementTable table, string column)
    {
        return CloneByColumn(table, column, true);
    }

    public static SchemaElementTable DeepCloneByRows(this SchemaElementTable table, IEnumerable<int> rowIndexes)
    {
        // Rows are fetched by index through GetRow, and each cell is cloned with all four Clone
        // arguments null.
        IEnumerable<IEnumerable<SchemaElementCell>> rows = rowIndexes.Select(table.GetRow);
        List<SchemaElementRow> clonedRows = new List<SchemaElementRow>();

        foreach (IEnumerable<SchemaElementCell> row in rows)
        {
            SchemaElementRow clonedRow = new SchemaElementRow(
                row.Select(cell => (SchemaElementCell) cell.Clone(null, null, null, null)));
            clonedRows.Add(clonedRow);
        }

        SchemaElementTable clonedTable = new SchemaElementTable(table.Key, table.RawElement);
        clonedTable.AddRows(clonedRows);
        clonedTable.Bounds = table.Bounds;

        return clonedTable;
    }

    private static SchemaElementTable CloneByColumn(this SchemaElementTable table, string column,
        bool cloneElements)
    {
        // When cloneElements is false, the new rows hold the same cell objects as the source
        // table.
        IEnumerable<SchemaElementRow> rows = GetColumnElements(table, column)
            .Select(cell => new SchemaElementRow(
                new List<SchemaElementCell>
                {
                    cloneElements
                        ? (SchemaElementCell) cell.Clone(null, null, null, null)
                        : cell
                }));

        SchemaElementTable clonedTable = new SchemaElementTable(table.Key, table.RawElement);
        clonedTable.AddRows(rows);
        clonedTable.Bounds = table.Bounds;

        return clonedTable;
    }
}
