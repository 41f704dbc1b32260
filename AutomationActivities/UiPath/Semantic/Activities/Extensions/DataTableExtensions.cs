/*
 * Converts DataTable contents into schema tables, lists of header names, and HTML or plain-text
 * renderings, and it also cleans tables by dropping blank rows and blank columns.
 * ToSchemaElementTable turns each row into a SchemaElementRow of per-column cells. When the table
 * has columns but no rows, it falls back to one empty-valued row. One header helper fills blank
 * names with "Column (n)"; another derives unique names from the first data row;
 * UseColumnNamesAsFirstRow does the reverse on a copy. RemoveEmptyRows and RemoveEmptyColumns
 * change the table in place and commit with AcceptChanges before returning that same instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

using UiPath.Semantic.Activities.Models;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DataTableExtensions
    {
        /// <summary>
        /// Returns null for a null table or a table with no columns. Otherwise it returns a table
        /// named "Table" linked to the optional element. Each cell value comes from the cell's
        /// ToString(), so DBNull becomes an empty string.
        /// </summary>
        public static SchemaElementTable ToSchemaElementTable(this DataTable dataTable, IRawElement element = null)
        {
            if (dataTable == null)
            {
                return null;
            }

            var schemaRows = new List<SchemaElementRow>();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                var rowCells = new List<SchemaElementCell>();
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    var columnName = dataColumn.ColumnName;
                    var cellValue = dataRow[dataColumn].ToString();
                    rowCells.Add(new SchemaElementCell(columnName)
                    {
                        Value = cellValue,
                        RawElement = new TableColumnRawElement(columnName)
                    });
                }

                // A row produces cells only when the table has columns, so a column-less table
                // adds nothing here.
                if (rowCells.Any())
                    schemaRows.Add(new SchemaElementRow(rowCells.ToArray()));
            }

            // With columns but no rows, one row of empty-valued cells is built so the column names
            // still reach the schema. For example, columns A and B with no rows give a single row
            // where A="" and B="".
            if (!schemaRows.Any())
            {
                var emptyColumnsCells = new List<SchemaElementCell>();
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    emptyColumnsCells.Add(new SchemaElementCell(dataColumn.ColumnName)
                    {
                        Value = string.Empty,
                        RawElement = new TableColumnRawElement(dataColumn.ColumnName)
                    });
                }

                if (emptyColumnsCells.Any())
                    schemaRows.Add(new SchemaElementRow(emptyColumnsCells.ToArray()));
            }

            // This is reached only when the table has no columns, since any column yields at least
            // one row above.
            if (!schemaRows.Any())
            {
                // Could not get values, maybe no columns match...
                // Ignore as there are no results
                return null;
            }

            var schemaTable = new SchemaElementTable("Table", element);
            schemaTable.AddRows(schemaRows);
            return schemaTable;
        }

        /// <summary>
        /// Matches names that end in "Column", then digits, with optional non-digits around them,
        /// such as "Column1" from Columns.Add() or "Column (3)" from EnsureNonEmptyColumnName. It
        /// is not anchored at the start, so "MyColumn2" matches too.
        /// </summary>
        private static readonly Regex s_defaultColumnNamePattern = new Regex(@"Column\D*\d+\D*$", RegexOptions.Singleline);

        /// <summary>
        /// Renames each header whose name is null or whitespace to "Column (n)". The counter n runs
        /// from 1 across all blank headers and skips names already in the set. Example: names
        /// "Column (1)", "" and " " become "Column (1)", "Column (2)" and "Column (3)".
        /// </summary>
        public static void EnsureNonEmptyColumnName<T>(this IReadOnlyCollection<T> columnHeaders, Func<T, string> colNameSelector, Action<T, string> updateAction)
        {
            var colNamesSet = columnHeaders.Select(colNameSelector).ToSet();
            var idx = 0;
            columnHeaders.Where(h => string.IsNullOrWhiteSpace(colNameSelector(h))).ForEach(c =>
            {
                string newKey;
                do
                {
                    newKey = $"Column ({++idx})";
                }
                while (colNamesSet.Contains(newKey));

                // The set is updated with the name read back through the selector, so later blank
                // headers cannot reuse a name just assigned.
                colNamesSet.Remove(colNameSelector(c));
                updateAction(c, newKey);
                colNamesSet.Add(colNameSelector(c));
            });
        }

        /// <summary>
        /// Deletes each row whose cells are all null or empty strings; a whitespace-only cell still
        /// counts as content here, unlike in RemoveEmptyColumns. It then commits the deletions and
        /// returns the same table.
        /// </summary>
        public static DataTable RemoveEmptyRows(this DataTable dataTable)
        {
            // ToArray collects the matches before any Delete call, because deleting a newly added
            // row removes it from Rows at once and would change the collection mid-enumeration.
            dataTable.Rows.OfType<DataRow>()
                .Where(row => dataTable.Columns.AllWithIndex((_, idx) => string.IsNullOrEmpty(row[idx]?.ToString())))
                .ToArray()
                .ForEach(r =>
                {
                    r.Delete();
                });
            // Without AcceptChanges, rows marked Deleted would stay in Rows, and reading their
            // cells throws.
            dataTable.AcceptChanges();
            return dataTable;
        }

        public static DataTable RemoveEmptyColumns(this DataTable dataTable, bool onlyAutoGeneratedColumns = true)
        {
            var columnsToRemove = dataTable.Columns.OfType<DataColumn>()
                .Where(c => !onlyAutoGeneratedColumns || s_defaultColumnNamePattern.IsMatch(c.ColumnName))
                .Where(c => dataTable.Rows.OfType<DataRow>().All(dr => string.IsNullOrWhiteSpace(dr[c]?.ToString())))
                .ToArray();
            if (columnsToRemove.Length > 0)
            {
                columnsToRemove.ForEach(c => dataTable.Columns.Remove(c));
                dataTable.AcceptChanges();
            }

            return dataTable;
        }

        public static void CreateColumns(this DataTable dataTable, IEnumerable<string> headers)
        {
            foreach (var name in headers)
            {
                if (name is null)
                {
                    dataTable.Columns.Add();
                }
                else
                {
                    dataTable.Columns.Add(name);
                }
            }
        }

        /// <summary>
        /// Renders the first row as "ColumnName: value" lines joined by newlines, pairing item i
        /// with column i. Example: columns Name and Age with the row "a", 3 give "Name: a" and
        /// "Age: 3" on two lines. A null table or a table with no rows gives an empty string.
        /// </summary>
        public static string GetTableAsText(this PlainElementsDataTable plainTable)
        {
            var lines = plainTable?.Select()?.FirstOrDefault()?.ItemArray
                            ?? Array.Empty<object>();
            var delimiter = Environment.NewLine;
            return string.Join(delimiter, lines.Select((x, i) => $"{plainTable.Columns[i].ColumnName}: {x}"));
        }

        /// <summary>
        /// Builds unique header names from the first row's cells. A blank cell becomes "Column{i}"
        /// using the zero-based index. A name already present (ignoring case) gets " (j)" with the
        /// lowest free j. Example: "Id", "", "id" become "Id", "Column1", "id (1)".
        /// </summary>
        internal static IReadOnlyList<string> GetFirstRowAsColumnNames(this DataTable table)
        {
            if (table?.Rows?.Count is null or 0)
            {
                return Array.Empty<string>();
            }

            var firstRow = table.Rows[0];
            var headers = new List<string>();

            for (var i = 0; i < firstRow.Table.Columns.Count; i++)
            {
                var value = firstRow[i].ToString();
                if (value.IsNullOrWhiteSpace())
                {
                    value = $"Column{i}";
                }

                if (headers.Contains(value, StringComparison.OrdinalIgnoreCase))
                {
                    var j = 1;
                    string candidate;
                    while (headers.Contains(candidate = $"{value} ({j})", StringComparison.OrdinalIgnoreCase))
                    {
                        j++;
                    }

                    value = candidate;
                }

                headers.Add(value);
            }

            return headers;
        }

        /// <summary>
        /// Works on a copy, so source keeps its rows. The names are written through ItemArray,
        /// which must convert each name to its column's type.
        /// </summary>
        public static DataTable UseColumnNamesAsFirstRow(this DataTable source)
        {
            var output = source.Copy();
            var row = output.NewRow();
            row.ItemArray = output.Columns.Cast<DataColumn>().Select(x => (object)x.ColumnName).ToArray();
            output.Rows.InsertAt(row, 0);
            return output;
        }

        /// <summary>
        /// With allowPlainText and a PlainElementsDataTable, the first row becomes a &lt;p&gt; of
        /// "&lt;b&gt;name&lt;/b&gt;: &lt;span&gt;value&lt;/span&gt;" pairs separated by &lt;br&gt;.
        /// Otherwise it builds a table with a header row and one tr per data row, or returns an
        /// empty string for a null or row-less table. InnerText escapes markup characters, so
        /// values appear as text.
        /// </summary>
        public static string GetTableAsHtml(this DataTable table, bool allowPlainText)
        {
            var document = new XmlDocument();
            if (allowPlainText)
            {
                if (table is PlainElementsDataTable plainTable)
                {
                    var p = document.CreateElement("p");
                    var row = plainTable.Rows.Cast<DataRow>().FirstOrDefault();
                    foreach (var column in plainTable.Columns.Cast<DataColumn>())
                    {
                        if (column.Ordinal > 0)
                        {
                            var br = document.CreateElement("br");
                            p.AppendChild(br);
                        }

                        var b = document.CreateElement("b");
                        b.InnerText = column.ColumnName;
                        p.AppendChild(b);
                        p.AppendChild(document.CreateTextNode(": "));

                        // With no rows, the plain form still lists each column name followed by ":
                        // " and no value.
                        if (row != null)
                        {
                            var span = document.CreateElement("span");
                            span.InnerText = row[column].ToString();
                            p.AppendChild(span);
                        }
                    }

                    return p.OuterXml;
                }
            }
            // For a null table the lifted comparison is false, so it falls through to the empty
            // string.
            if (table?.Rows.Count > 0)
            {
                var elTable = document.CreateElement("table");
                var thead = document.CreateElement("thead");
                var tr = document.CreateElement("tr");

                foreach (var column in table.Columns.Cast<DataColumn>())
                {
                    var th = document.CreateElement("th");
                    th.InnerText = column.ColumnName;
                    tr.AppendChild(th);
                }

                thead.AppendChild(tr);
                elTable.AppendChild(thead);
                var tbody = document.CreateElement("tbody");

                foreach (var row in table.Rows.Cast<DataRow>())
                {
                    tr = document.CreateElement("tr");

                    foreach (var column in table.Columns.Cast<DataColumn>())
                    {
                        var td = document.CreateElement("td");
                        td.InnerText = row[column.ColumnName].ToString();
                        tr.AppendChild(td);
                    }

                    tbody.AppendChild(tr);
                }

                elTable.AppendChild(tbody);
                return elTable.OuterXml;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
