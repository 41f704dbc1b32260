/*
 * Turns a schema matching result into DataTables. When the target schema has no tables, it builds
 * one table for the source's plain elements and one for each source table, naming columns by
 * source keys. Otherwise it fills only the first target table, using target column names and
 * types. In both paths GetRowsToPaste builds the rows, the transformation service resolves cell
 * transformations in one batch, and AddRowsInDataTable writes the values, matching dropdown
 * columns through the text matching service. Columns must exist before rows are added, and
 * transformations must run before writing because they replace cell values in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class DataTableService : IDataTableService
    {
        /// <summary>
        /// Resolves cell transformation commands in one batch; used only by ApplyTransformations.
        /// </summary>
        private readonly IValueTransformationService _transformationService;
        /// <summary>
        /// Picks a dropdown option that matches a cell value; used only by AddRowsInDataTable.
        /// </summary>
        private readonly ITextItemMatchingService _textMatchingService;

        public DataTableService(IValueTransformationService transformationService, ITextItemMatchingService textMatchingService)
        {
            _transformationService = transformationService;
            _textMatchingService = textMatchingService;
        }

        public async Task<DataTable[]> GetDataTablesFromSchemaMatching(SchemaMatching matching, CancellationToken token)
        {
            // Cell type info keyed by column name. It is null when the target detection data is
            // not table data, and then no column typing or dropdown matching happens.
            var cellTypes = (matching.TargetSchema.DetectionData is IDataTableDetectionData data) ? data.CellTypes : null;
            var tables = new List<DataTable>();
            // With no target tables the output mirrors the source structure. Tables whose column
            // filtering leaves no columns are dropped, so the result can be empty.
            if (matching.TargetSchema.Tables.IsNullOrEmpty())
            {
                if (!matching.SourceSchema.PlainElements.IsNullOrEmpty())
                {
                    var elements = matching.SourceSchema.PlainElements.Cast<ISchemaElement>().ToArray();
                    var dtPE = CreateTableFromSourceSchemaPlainElements(elements, matching.Mappings);
                    if (dtPE.Columns.Count > 0)
                    {
                        // The plain elements form a single row. emptyDestination true keeps
                        // mappings that have no target and writes them under the source key.
                        var rowsToWritePE = GetRowsToPaste(new List<ISchemaElement[]> {elements}, matching.Mappings, emptyDestination: true).ToList();
                        await ApplyTransformations(rowsToWritePE, token);
                        await AddRowsInDataTable(rowsToWritePE, dtPE, cellTypes, token);
                        tables.Add(dtPE);
                    }
                }
                foreach (var sourceTable in matching.SourceSchema.Tables)
                {
                    var dt = CreateTableFromSourceSchemaElementTable(sourceTable, matching.Mappings);
                    if (dt.Columns.Count > 0)
                    {
                        var sourceRows = new List<ISchemaElement[]>();
                        sourceTable.GetRows().ForEach(sourceRows.Add);
                        var rowsToWrite = GetRowsToPaste(sourceRows, matching.Mappings, emptyDestination: true).ToList();
                        await ApplyTransformations(rowsToWrite, token);
                        await AddRowsInDataTable(rowsToWrite, dt, cellTypes, token);
                        tables.Add(dt);
                    }
                }

                return tables.ToArray();
            }
            else // get only the first one
            {
                // Only the first target table is filled; any further target tables are ignored.
                var table = matching.TargetSchema.Tables.FirstOrDefault();
                var dt = CreateTableFromTargetSchemaElementTable(table, matching.Mappings, cellTypes);
                var sourceRows = new List<ISchemaElement[]>();

                // Rows come from the source tables when the source has tables and either there are
                // no mappings or some table-cell source element is mapped to a target. Otherwise
                // all source elements become one row, for example a set of plain fields pasted as
                // a single row.
                if ((matching.Mappings.IsNullOrEmpty() || matching.Mappings.Any(m => m.SourceElement?.IsPartOfTable() == true && m.TargetElement != null)) &&
                    !matching.SourceSchema.Tables.IsNullOrEmpty())
                {
                    matching.SourceSchema.GetRows().ForEach(sourceRows.Add);
                }
                else
                {
                    sourceRows.Add(matching.SourceSchema.GetElements().ToArray());
                }
                  
                // emptyDestination false drops mappings that have no target element.
                var rowsToWrite = GetRowsToPaste(sourceRows, matching.Mappings, emptyDestination: false).ToList();
                await ApplyTransformations(rowsToWrite, token);
                await AddRowsInDataTable(rowsToWrite, dt, cellTypes, token);
                tables.Add(dt);
                return tables.ToArray();
            }
        }

        /// <summary>
        /// Writes the rows in list order. Dropdown columns get the option chosen by semantic
        /// matching, and if no option matches the cell stays unset.
        /// </summary>
        private async Task AddRowsInDataTable(List<RowData> rows, DataTable dataTable, Dictionary<string, DataTableCellTypeInfo> cellTypes, CancellationToken token)
        {
            foreach (var rowData in rows)
            {
                var row = dataTable.NewRow();

                foreach (var cellData in rowData.Cells)
                {
                    if (cellTypes?.TryGetValue(cellData.ColumnName, out var typeInfo) == true && typeInfo?.IsDropdown == true)
                    {
                        var request = new ValueMatchingRequest()
                        {
                            Value = cellData.Value,
                            ValueLabel = cellData.ColumnName,
                            Options = typeInfo.DropdownOptions,
                            OptionsLabel = cellData.ColumnName
                        };
                        var option = await _textMatchingService.TryGetSemanticMatchAsync(request, token);
                        if (option != null)
                        {
                            row[cellData.ColumnName] = option;
                        }
                    }
                    else
                    {
                        // If the assignment throws, for example because the column is not in this
                        // table or the value cannot be stored in a typed column, the cell is left
                        // unset and the row is still added.
                        try { row[cellData.ColumnName] = cellData.Value; }
                        catch { }
                    }
                }

                dataTable.Rows.Add(row);
            }
        }


        /// <summary>
        /// Columns are the keys of plain elements whose identifier matches a mapping's source
        /// element. With no mappings every element becomes a column.
        /// </summary>
        private static DataTable CreateTableFromSourceSchemaPlainElements(ISchemaElement[] elements, SchemaMatchingElement[] mappings)
        {
            var dt = new PlainElementsDataTable();

            elements.ForEach(e =>
            {
                if (mappings.IsNullOrEmpty() || mappings.Select(m => (m as SchemaMatchingElement)?.SourceElement).GetElementByIdentifier(e.GetIdentifier()) != null)
                {
                    dt.Columns.Add(e.Key);
                }
            });

            return dt;
        }

        private static DataTable CreateTableFromSourceSchemaElementTable(SchemaElementTable table, SchemaMatchingElement[] mappings)
        {
            return CreateTableFromSchemaElementTable(
                table,
                mappings,
                m => m.SourceElement,
                e => e.Key);
        }

        /// <summary>
        /// Target columns are not filtered by mappings, so the table has every target column even
        /// when it is unmapped. Types are set here, while the table is still empty, because a
        /// DataColumn's type cannot change once it holds data. Dropdown columns keep the default
        /// string type so the matched option text fits.
        /// </summary>
        private static DataTable CreateTableFromTargetSchemaElementTable(SchemaElementTable table, SchemaMatchingElement[] mappings, Dictionary<string, DataTableCellTypeInfo> cellTypes)
        {
            var dt = CreateTableFromSchemaElementTable(
                table,
                mappings,
                m => m.TargetElement,
                GetTargetColumnName,
                false);

            // update column types from target
            foreach (var column in dt.Columns.Cast<DataColumn>())
            {
                if (cellTypes?.TryGetValue(column.ToString(), out var typeInfo) == true && typeInfo != null && !typeInfo.IsDropdown)
                {
                    column.DataType = typeInfo.CellType;
                }
            }    

            return dt;
        }

        private static DataTable CreateTableFromSchemaElementTable(
            SchemaElementTable table,
            SchemaMatchingElement[] mappings,
            Func<SchemaMatchingElement, ISchemaElement> elementSelector,
            Func<ISchemaElement, string> columnNameSelector,
            bool filterColumnsByMappings = true)
        {
            var dt = new DataTable();
            // Mappings whose selected element (source or target) is a cell of this table, matched
            // by TableKey. It is null when there are no mappings at all.
            var tableMappings = mappings.IsNullOrEmpty() ? null : mappings.Where(m => elementSelector(m) is SchemaElementCell c && c.TableKey == table.Key).ToArray();

            // With filtering on, a table that has mappings but none for this table gets no
            // columns. The caller then skips it. A null or empty mapping list keeps every column.
            if (filterColumnsByMappings && tableMappings != null && !tableMappings.Any()) return dt;

            // A column is kept when filtering is off, when there are no mappings, or when some
            // mapping's element yields the same column name.
            GetDataTableColumns(table, columnNameSelector).ForEach(e =>
            {
                if (!filterColumnsByMappings
                    || tableMappings == null
                    || tableMappings.Any(m => columnNameSelector(elementSelector(m)) == e))
                {
                    dt.Columns.Add(e);
                }
            });

            return dt;
        }

        /// <summary>
        /// A lazy iterator. Callers call ToList so that ApplyTransformations changes the same
        /// CellData objects that AddRowsInDataTable later reads. Enumerating again would build
        /// fresh cells with the untransformed values.
        /// </summary>
        private static IEnumerable<RowData> GetRowsToPaste(List<ISchemaElement[]> sourceRows, SchemaMatchingElement[] mappings, bool emptyDestination)
        {
            foreach (var sr in sourceRows)
            {
                var celldata = new List<CellData>();
                if (!mappings.IsNullOrEmpty())
                {
                    foreach (var p in mappings.Where(p => p.TargetElement != null || emptyDestination)) // if target is not mapped and destination is empty add columns
                    {
                        var identifier = p.SourceElement.GetIdentifier();
                        // A mapping whose source element is not in this row adds no cell, so that
                        // column stays unset for the row.
                        var s = sr.FirstOrDefault(sr => sr.GetIdentifier() == identifier);
                        if (s != null)
                        {
                            // For example, a mapping to target column "Total" writes under
                            // "Total", while a mapping with no target writes under the source
                            // element's key.
                            var columnName = p.TargetElement != null ? GetTargetColumnName(p.TargetElement) : p.SourceElement.Key;
                            celldata.Add(new CellData(columnName, s.Value ?? string.Empty, p.SourceElement?.Transformation));
                        }
                    }
                }
                else // if no mapping add all the elements
                {
                    // Without mappings every element is copied under its own key, and no
                    // transformation is applied.
                    foreach (var e in sr)
                    {
                        var columnName = e.Key;
                        celldata.Add(new CellData(columnName, e.Value ?? string.Empty));
                    }
                }
                yield return new RowData(celldata);
            }
        }

        /// <summary>
        /// Sends every cell that has a transformation command to the service in one call, then
        /// writes each result back into the cell it came from.
        /// </summary>
        private async Task ApplyTransformations(IEnumerable<RowData> rowsToWrite, CancellationToken token)
        {
            var transformationRowDictionary = rowsToWrite
                .SelectMany(r => r.Cells)
                .Where(c => !string.IsNullOrEmpty(c.Transformation))
                .ToDictionary(
                    c => new ValueTransformation { Value = c.Value, Command = c.Transformation },
                    c => c);

            var transformations = transformationRowDictionary.Keys.ToArray();

            if (!transformations.Any()) return;

            var responses = await _transformationService.GetTransformationsAsync(transformations, token);
            // Results are looked up by the response keys, so they must match the
            // ValueTransformation keys that were sent. Cells with no response keep their current
            // value.
            foreach (var t in responses.Keys)
            {
                var response = responses[t];
                // A failed transformation blanks the cell instead of keeping the untransformed
                // value.
                transformationRowDictionary[t].Value = string.IsNullOrEmpty(response.Error) ? response.Result : string.Empty;
            }
        }

        /// <summary>
        /// For example, a cell whose raw element is a TableColumnRawElement named "Due Date" yields
        /// "Due Date". Any other element falls back to its Key.
        /// </summary>
        private static string GetTargetColumnName(ISchemaElement element) =>
            (element as SchemaElementCell)?.RawElement is TableColumnRawElement tableColumnRawElement
                ? tableColumnRawElement.ColumnName
                : element.Key;

        /// <summary>
        /// Collects one cell for each distinct column name across all raw rows, keeping the first
        /// one seen, then orders them with GetOrderedByPosition. For example, rows [A, B] and [A,
        /// C] give cells for A, B and C.
        /// </summary>
        private static IEnumerable<string> GetDataTableColumns(SchemaElementTable schemaElementTable, Func<ISchemaElement, string> columnNameSelector)
        {
            var columnIdHashSet = new HashSet<string>();

            var columnList = new List<SchemaElementCell>();
            foreach (var row in schemaElementTable.RawRows)
            {
                foreach (var element in row.Elements)
                {
                    var columnName = columnNameSelector(element);
                    if (columnIdHashSet.Contains(columnName)) continue;
                    columnList.Add(element);
                    columnIdHashSet.Add(columnName);
                }
            }

            return columnList.GetOrderedByPosition().Select(columnNameSelector).ToList();
        }

        private class RowData
        {
            public RowData(List<CellData> cellsData)
            {
                Cells = cellsData;
            }

            public IEnumerable<CellData> Cells { get; }
        }

        private class CellData
        {
            public CellData(string columnName, string value)
            {
                ColumnName = columnName;
                Value = value;
            }

            public CellData(string columnName, string value, string transformation) : this(columnName, value)
            {
                Transformation = transformation;
            }

            public string ColumnName { get; }
            /// <summary>
            /// Settable so that ApplyTransformations can replace the value in place.
            /// </summary>
            public string Value { get; set; }
            public string Transformation { get; }
        }
    }
}
