/*
 * Wraps the cells in a single row and adds that row to a new table named "Table", whose second
 * argument is null.
 */
using System.Collections.Generic;
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaElementCellExtensions
{
    public static SchemaElementTable ToSchemaElementTable(this IEnumerable<SchemaElementCell> cells)
    {
        var row = new SchemaElementRow(cells);
        var table = new SchemaElementTable("Table", null);
        table.AddRow(row);
        return table;
    }
}
