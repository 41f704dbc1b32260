/*
 * Turns a Document Understanding extraction reply into a Schema of single-value fields and tables.
 * The JSON is read with FieldsConverter, and then fields and tables are walked separately. Only
 * values that carry boxes survive, and field names are turned into friendly names for the
 * detection type. Each kept value's boxes are reduced to one rectangle for its bounds.
 */
using UiPath.Semantic.Activities.Models;
using Newtonsoft.Json;
using UiPath.DocumentUnderstanding.ML.Converters;
using UiPath.DocumentUnderstanding.ML.DataModels;
using UiPath.Semantic.Activities.Enums;
using System.Drawing;

namespace UiPath.Semantic.Activities.Services;

internal abstract class DocumentUnderstandingExtractorBase<T> : BaseExtractor<T> where T : DocumentUnderstandingRequest
{
    protected static Schema GetSchema(
        DetectionTypeData type,
        string responseContent)
    {
        // Blank or whitespace content yields null instead of an empty schema.
        if (string.IsNullOrWhiteSpace(responseContent))
        {
            return null;
        }

        var response = JsonConvert.DeserializeObject<Response>(
            responseContent,
            new FieldsConverter() );

        return GetSchema(response, type);
    }

    protected static Schema GetSchema(
        Response response,
        DetectionTypeData type)
    {
        var schemaElements = GetElementsFromPlainFields(response, type.DetectionType).ToArray();
        var schemaElementTables = GetSchemaElementTablesFromTableFields(response, type.DetectionType).ToList();

        return new Schema(type, schemaElements, schemaElementTables);
    }

    private static IEnumerable<SchemaElement> GetElementsFromPlainFields(
        Response response,
        DetectionType type)
    {
        foreach (var f in response.Fields.SimpleFields)
        {
            var fields = f.Value;
            // A simple field is kept only when it holds exactly one value, so missing or
            // multi-valued fields drop out.
            if (fields == null || fields.Length != 1)
            {
                continue;
            }

            var field = fields[0];

            if (field.Boxes != null && field.Boxes.Count > 0)
            {
                yield return new SchemaElement(GetFieldMapping(type, f.Key))
                {
                    Value = field.Value,
                    Bounds = ToArea(field.Boxes),
                    PageIndex = field.Page,
                };
            }
        }
    }

    private static IEnumerable<SchemaElementTable> GetSchemaElementTablesFromTableFields(
        Response response,
        DetectionType type)
    {
        var tables = new List<SchemaElementTable>();

        foreach (var tableField in response.Fields.TableFields)
        {
            var rows = new List<SchemaElementRow>();

            foreach (var item in tableField.Value)
            {
                var cells = new List<SchemaElementCell>();

                foreach (var itemField in item.Fields)
                {
                    var itemData = itemField.Value;
                    // Cells without boxes are skipped. A row with no cells and a table with no
                    // rows are then left out, so no empty rows or tables appear, and each kept
                    // table is named "Table".
                    if (itemData.Boxes == null || itemData.Boxes.Length == 0)
                    {
                        continue;
                    }

                    cells.Add(new SchemaElementCell(GetFieldMapping(type, itemField.Key))
                    {
                        Value = itemData.Value,
                        Bounds = ToArea(itemData.Boxes.Where(b => b.Page == null || b.Page == itemData.Page).ToList()),
                        PageIndex = itemData.Page,
                        RawElement = new TableColumnRawElement(itemField.Key),
                    });
                }

                if (cells.Any())
                {
                    rows.Add(new SchemaElementRow(cells));
                }
            }

            if (rows.Any())
            {
                var table = new SchemaElementTable("Table", null);
                table.AddRows(rows);
                tables.Add(table);
            }
        }

        return tables;
    }

    private static Rectangle ToArea(IReadOnlyList<Box> boxes)
    {
        if (boxes == null || boxes.Count == 0)
        {
            return Rectangle.Empty;
        }

        // An empty or null list gives Rectangle.Empty; otherwise each box's rectangle is folded
        // into the first with UnionWith.
        var union = ToArea(boxes[0]);
        for (var i = 1; i < boxes.Count; i++)
        {
            union = union.UnionWith(ToArea(boxes[i]));
        }

        return union;
    }

    private static Rectangle ToArea(Box box)
    {
        var boundingPoly = box.BoundingPoly;
        // Anything other than four vertices, or a missing polygon, yields Rectangle.Empty.
        if (boundingPoly?.Vertices?.Count != 4)
        {
            return Rectangle.Empty;
        }

        // The bounds are the min and max of the vertex coordinates, cast to int. X values of 10.9
        // and 30.6, for example, give left 10 and right 30.
        var left = (int) box.BoundingPoly.Vertices.Min(v => v.X);
        var top = (int) box.BoundingPoly.Vertices.Min(v => v.Y);
        var right = (int) box.BoundingPoly.Vertices.Max(v => v.X);
        var bottom = (int) box.BoundingPoly.Vertices.Max(v => v.Y);

        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    private static string GetFieldMapping(DetectionType type, string field)
    {
        // Null or whitespace names pass through unchanged; other names are lowercased before the
        // friendly-name lookup.
        return string.IsNullOrWhiteSpace(field) ? field : DocumentUnderstandingFieldMapping.GetFriendly(type, field.ToLower());
    }
}

/// <summary>
/// Fixes the request type to DocumentUnderstandingRequest.
/// </summary>
internal abstract class DocumentUnderstandingExtractorBase : DocumentUnderstandingExtractorBase<DocumentUnderstandingRequest>
{
}
