/*
 * Turns a JSON extraction response string into a Response whose Fields object carries both
 * single-value fields and tables. ParseResponse walks to extractionResult.ResultsDocument and
 * passes its Fields array to GetFields and its Tables array to GetTables. Both paths use
 * GetValueData to turn each value's token references into ItemData with page-tagged boxes.
 * GetTableData regroups one table's cells into one Item per row, keyed by column FieldId. Entries
 * flagged IsMissing, and entries whose values carry no boxes, are dropped along the way.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UiPath.DocumentUnderstanding.ML.DataModels;
using DataModels = UiPath.DocumentUnderstanding.ML.DataModels;
using UiPath.Semantic.Activities.Services.Contracts;

namespace UiPath.Semantic.Activities.Services
{
    internal class DocumentUnderstandingDigitizeResponseParser : IDocumentUnderstandingDigitizeResponseParser
    {
        public Response ParseResponse(string response)
        {
            // Reading into a JObject lets each later step pick properties by name instead of
            // binding the whole response to a typed model.
            var result = JsonConvert.DeserializeObject<JObject>(response);

            var doc = result.Value<JObject>("extractionResult")
                            .Value<JObject>("ResultsDocument");
            var fields = doc.Value<JArray>("Fields");
            var tables = doc.Value<JArray>("Tables");

            // Fields and tables are parsed independently and only meet in the DataModels.Fields
            // constructor.
            var responseFields = GetFields(fields);
            var responseTables = GetTables(tables);

            var docResponse = new Response
            {
                Fields = new DataModels.Fields(responseFields, responseTables)
            };

            return docResponse;
        }

        /// <summary>
        /// Maps each table's FieldId to its list of row Items. Tables flagged IsMissing, and tables
        /// that produce no rows, are left out. ToDictionary throws on a repeated FieldId, so each
        /// table id must be unique.
        /// </summary>
        private static Dictionary<string, IEnumerable<Item>> GetTables(JArray fields)
        {
            const string missingProperty = "IsMissing";
            const string fieldIdProperty = "FieldId";
            const string valuesProperty = "Values";

            return fields.Where(f => !f.Value<bool>(missingProperty))
                .Select(f => new { tableKey = f.Value<string>(fieldIdProperty), tableData = GetTableData(f.Value<JArray>(valuesProperty)) })
                .Where(x => x.tableData.Any())
                .ToDictionary(x => x.tableKey, x => x.tableData);
        }

        /// <summary>
        /// Copies Value, UnformattedValue and Confidence for each value. It also builds one Box per
        /// token in Reference.Tokens, and each Box keeps that token's Page.
        /// </summary>
        private static List<ItemData> GetValueData(JArray values)
        {
            const string boxesProperty = "Boxes";
            const string pageProperty = "Page";
            const string referenceProperty = "Reference";
            const string tokensProperty = "Tokens";
            const string unformattedValueProperty = "UnformattedValue";
            const string valueProperty = "Value";
            const string confidenceProperty = "Confidence";

            return values.Select(v => new ItemData
            {
                Value = v.Value<string>(valueProperty),
                UnformattedValue = v.Value<string>(unformattedValueProperty),
                Confidence = v.Value<float>(confidenceProperty),
                Boxes = v.Value<JObject>(referenceProperty)
                    .Value<JArray>(tokensProperty)
                    .Select(t =>
                    {
                        // Only the first rectangle listed in a token's Boxes array becomes its
                        // BoundingPoly; any further rectangles for that token are ignored.
                        return new Box
                        {
                            Page = t.Value<int>(pageProperty),
                            BoundingPoly = t.Value<JArray>(boxesProperty)
                                .Select(b =>
                                {
                                    // Each rectangle array is ordered top, left, width, height, so
                                    // x is read from index 1 and y from index 0.
                                    const int top = 0;
                                    const int left = 1;
                                    const int width = 2;
                                    const int height = 3;
                                    return new
                                    {
                                        x = b.Value<float>(left),
                                        y = b.Value<float>(top),
                                        w = b.Value<float>(width),
                                        h = b.Value<float>(height)
                                    };
                                })
                                .Select(b =>
                                {
                                    // The rectangle becomes four vertices in the order top-left,
                                    // top-right, bottom-right, bottom-left. For example, [10, 20,
                                    // 30, 5] gives (20,10), (50,10), (50,15), (20,15).
                                    return new BoundingPoly
                                    {
                                        Vertices = new List<Vertex>
                                        {
                                            new Vertex
                                            {
                                                X = b.x,
                                                Y = b.y,
                                            },
                                            new Vertex
                                            {
                                                X = b.x + b.w,
                                                Y = b.y,
                                            },
                                            new Vertex
                                            {
                                                X = b.x + b.w,
                                                Y = b.y + b.h,
                                            },
                                            new Vertex
                                            {
                                                X = b.x,
                                                Y = b.y + b.h,
                                            }
                                        }
                                    };
                                })
                                .First()
                        };
                    })
                    .ToArray()
            }).ToList();
        }

        /// <summary>
        /// Only the first entry of the table's Values array is used. Cells flagged IsMissing, and
        /// cells whose values have no boxes, are dropped. A column's position in ColumnInfo is the
        /// index that cell ColumnIndex values are matched against.
        /// </summary>
        private static IEnumerable<Item> GetTableData(JArray values)
        {
            var tableInfo = values.Select(v =>
            {
                return new
                {
                    Cells = v.Value<JArray>("Cells")
                        .Where(c => !c.Value<bool>("IsMissing"))
                        .Select(c => new
                        {
                            RowIndex = c.Value<int>("RowIndex"), // table row index
                            ColumnIndex = c.Value<int>("ColumnIndex"), // table column index
                            Values = GetValueData(c.Value<JArray>("Values"))
                        })
                        .Where(x => x.Values.Any(y => y.Boxes.Any()))
                        .ToList(),
                    Columns = v.Value<JArray>("ColumnInfo")
                        .Select((c, index) => new
                        {
                            name = c.Value<string>("FieldId"), // column FieldId
                            index // current index
                        })
                        .ToList() // columns data
                };
            }).FirstOrDefault();

            List<Item> tableData = new List<Item>();
            if (tableInfo != null && tableInfo.Cells.Any())
            {
                // Rows are numbered from zero, so the highest RowIndex plus one is the row count;
                // a table with no cells left after filtering yields no rows.
                var tableRowCount = tableInfo.Cells.Max(x => x.RowIndex) + 1; // number of rows

                // Keying on the (row, column) pair means two fragments of the same cell are
                // concatenated in their original order.
                var tableDataRows = tableInfo.Cells
                        .GroupBy(x => (x.RowIndex, x.ColumnIndex)) // group cells that might be split because they are split in to 2 pages
                        .ToDictionary(x => x.Key, x => x.SelectMany(f => f.Values).ToList().AsEnumerable());

                // go through each row in the table
                for (var rowIndex = 0; rowIndex < tableRowCount; rowIndex++)
                {
                    // A row includes only the columns that have a cell at this row index.
                    // Fragments of a cell are merged: values are joined with spaces and
                    // confidences averaged, so "12" at 0.9 plus "34" at 0.7 gives "12 34" at 0.8.
                    // Page is the lowest page among the boxes, falling back to 0 when that minimum
                    // is null.
                    var rowData = tableInfo.Columns.Where(x => tableDataRows.ContainsKey((rowIndex, x.index))) // only take columns that exist in rows
                        .Select(x => new { x.name, data = tableDataRows[(rowIndex, x.index)] }) // select the column name and its value data
                        .Select(x => new { x.name, data = new ItemData { Page = x.data.Min(y => y.Boxes.Min(z => z.Page)) ?? 0, Value = string.Join(" ", x.data.Select(f => f.Value)), UnformattedValue = string.Join(" ", x.data.Select(f => f.UnformattedValue)), Confidence = x.data.Average(f => f.Confidence), Boxes = x.data.SelectMany(y => y.Boxes).ToArray() } }) // map data into a new structure that will be added in the table result 
                        .ToDictionary(x => x.name, x => x.data); // columnHeader - columnValue

                    // Row indices with no surviving cells add nothing. The result can therefore be
                    // shorter than tableRowCount, and later rows shift up.
                    if (rowData.Count > 0)
                    {
                        tableData.Add(new Item(rowData));
                    }
                }
            }

            return tableData;
        }

        /// <summary>
        /// Produces a single-element Field array per FieldId. It keeps only fields that are not
        /// flagged IsMissing and that have at least one value with boxes. Several values of one
        /// field are merged into that one Field, as table cells are.
        /// </summary>
        private static Dictionary<string, Field[]> GetFields(JArray fields)
        {
            return fields.Where(f => !f.Value<bool>("IsMissing"))
                .Select(f => new
                {
                    fieldId = f.Value<string>("FieldId"),
                    fieldData = GetValueData(f.Value<JArray>("Values"))
                })
                .Where(x => x.fieldData.Any(v => v.Boxes.Any()))
                .ToDictionary(x => x.fieldId,
                x => new Field[]
                {
                    new Field
                    {
                        // The merged field reports the earliest page among its boxes, or 0 if that
                        // minimum is null. Confidence is stored as an invariant-culture string, so
                        // 0.85 becomes "0.85" whatever the machine's locale.
                        Page = x.fieldData.Min(v => v.Boxes.Min(z => z.Page)) ?? 0,
                        Value = string.Join(" ", x.fieldData.Select(f => f.Value)),
                        UnformattedValue = string.Join(" ", x.fieldData.Select(f => f.UnformattedValue)),
                        Confidence = x.fieldData.Average(f => f.Confidence).ToString(CultureInfo.InvariantCulture),
                        Boxes = x.fieldData.SelectMany(v => v.Boxes)
                            .ToList()
                    }
                });
        }
    }
}
