/*
 * Extension methods that treat a Schema as a grid: each row is the full list of plain elements
 * followed by the cells at that row index from every table, in table order. Row 0 of that grid
 * (GetElements) is the element list used for identifier lookups, date formats, key comparison and
 * removal. Row counts come from the largest table, with 1 as the MaxOrDefault default. The removal
 * and append helpers change table objects in place but return clones when plain elements or the
 * table list change, so callers must keep the returned schema. The rest answer emptiness,
 * telemetry, document identifier and message questions.
 */
using Google;
using System;
using System.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services;
using UiPath.UIAutomationNext;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Extensions;

internal static class SchemaExtensions
{
    public static bool IsNullOrEmpty(this Schema schema)
    {
        return schema == null || schema.IsEmpty;
    }

    /// <summary>
    /// Reads only row-0 elements that have a date format, keyed by identifier; ToDictionary throws
    /// if two of them share an identifier.
    /// </summary>
    public static Dictionary<string, string> GetDateFormats(this Schema schema)
    {
        return schema.GetElements()
            .Where(e => !e.DateFormat.IsNullOrEmpty())
            .ToDictionary(e => e.GetIdentifier(), e => e.DateFormat);
    }

    public static bool HasAnyTable(this Schema schema)
    {
        return !schema.Tables.IsNullOrEmpty();
    }

    /// <summary>
    /// Overwrites the format only on row-0 elements whose identifier appears in the dictionary;
    /// other elements keep their current format.
    /// </summary>
    public static void SetDateFormats(this Schema schema, Dictionary<string, string> dateFormats)
    {
        Array.ForEach(schema.GetElements().ToArray(), e =>
        {
            if (dateFormats.Keys.Contains(e.GetIdentifier()))
            {
                e.DateFormat = dateFormats[e.GetIdentifier()];
            }
        });
    }

    /// <summary>
    /// Order-insensitive comparison of sorted identifier lists in which duplicates count, so [b, a]
    /// equals [a, b] but [a, a] does not equal [a]. A null other makes the second sequence null,
    /// which SequenceEqual rejects with ArgumentNullException.
    /// </summary>
    public static bool EqualsByKeys(this Schema schema, Schema other)
    {
        return schema.GetElements().Select(f => f.GetIdentifier()).OrderBy(s => s)
            .SequenceEqual(other?.GetElements().Select(f => f.GetIdentifier()).OrderBy(s => s));
    }

    /// <summary>
    /// Unlike GetElements, this walks every table row, not just row 0: plain elements first, then
    /// each table's rows in order, keeping items that pass the filter or all items when the filter
    /// is null. Being an iterator, nothing is read until enumeration starts.
    /// </summary>
    public static IEnumerable<SchemaElement> GetAll(this Schema schema, Func<SchemaElement, bool> filter = null)
    {
        var hasTables = schema.HasAnyTable();
        foreach (var plainElement in schema.PlainElements)
        {
            if (filter == null || filter(plainElement))
            {
                yield return plainElement;
            }
        }

        if (!hasTables)
        {
            yield break;
        }

        foreach (var table in schema.Tables)
        {
            foreach (var row in table.GetRows())
            {
                foreach (var tableElement in row)
                {
                    if (filter == null || filter(tableElement))
                    {
                        yield return tableElement;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With a custom model the result is "DetectionType:ModelId", for example "ComputerVision:m1";
    /// otherwise it is just the detection type name.
    /// </summary>
    public static string GetTelemetrySchemaIdentifier(this Schema schema)
    {
        if (!string.IsNullOrEmpty(schema.DetectionTypeData.CustomModelIdentifier))
        {
            return $"{schema.DetectionTypeData.DetectionType}:{schema.DetectionTypeData.CustomModelIdentifier}";
        }
        else return schema.DetectionTypeData.DetectionType.ToString();
    }

    /// <summary>
    /// A null schema counts as structured. Excel and Google Sheets schemas count as unstructured
    /// when they have no tables.
    /// </summary>
    public static bool IsUnstructured(this Schema schema)
    {
        if (schema == null)
        {
            return false;
        }

        if(schema.Technology.IsUnstructured())
        {
            return true;
        }
        if ((schema.Technology == DetectionType.Excel || schema.Technology == DetectionType.GoogleSheet) && schema.Tables.IsNullOrEmpty())
        {
            return true;
        }
        return false;
    }

    public static IEnumerable<ISchemaElement[]> GetRows(this Schema schema)
    {
        for (var rowNumber = 0; rowNumber < schema.GetRowCount(); rowNumber++)
        {
            yield return schema.GetRow(rowNumber);
        }
    }

    /// <summary>
    /// Clamps the requested window to existing rows. With 5 rows, start 3 and length 4, the last
    /// row is 6, clamped to 4, so rows 3 and 4 are yielded. With start -2 and length 3, the last
    /// row is 0 and the first is clamped to 0, so only row 0 is yielded. A length of zero or less
    /// yields nothing.
    /// </summary>
    public static IEnumerable<ISchemaElement[]> GetRows(this Schema schema, int startIdx, int length)
    {
        var lastRowNumber = startIdx + length - 1;
        var maxLastRowNumber = Math.Min(schema.GetRowCount() - 1, lastRowNumber);
        var minFirstRowNumber = Math.Max(0, startIdx);
        for (var rowNumber = minFirstRowNumber; rowNumber <= maxLastRowNumber; rowNumber++)
        {
            yield return schema.GetRow(rowNumber);
        }
    }

    /// <summary>
    /// Plain elements appear in every row because they have no row index; only table cells vary by
    /// rowNumber.
    /// </summary>
    public static ISchemaElement[] GetRow(this Schema schema, int rowNumber)
    {
        if (schema.IsSingleRow() && rowNumber > 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rowNumber));
        }

        var plainElementsRow = new List<ISchemaElement>();
        foreach (var plainElement in schema.PlainElements)
        {
            plainElementsRow.Add(plainElement);
        }

        var row = new List<ISchemaElement>();
        row.AddRange(plainElementsRow.ToArray());
        foreach (var table in schema.Tables)
        {
            row.AddRange(table.GetRow(rowNumber));
        }

        return row.ToArray();
    }

    /// <summary>
    /// The first CSV line is the header, and every later line becomes a row whose cell names come
    /// from the header by position. A line with more values than the header throws
    /// IndexOutOfRangeException. With no lines at all, the result is a single unnamed table without
    /// rows.
    /// </summary>
    public static Schema ToSchema(this CsvData data)
    {
        var table = new SchemaElementTable(string.Empty, null);
        if (data.Lines.Any())
        {
            var header = data.Lines.First();

            foreach (var line in data.Lines.Skip(1))
            {
                table.AddRow(new SchemaElementRow(line.Select((x, i) => new SchemaElementCell(header[i]) { Value = x })));
            }
        }

        return new Schema(DetectionType.Excel,
            Enumerable.Empty<SchemaElement>(),
            new[] { table },
            Enumerable.Empty<IRawElement>());
    }

    /// <summary>
    /// Null or empty schemas have 0 rows. A schema without tables has 1, because its plain elements
    /// form a single row.
    /// </summary>
    public static int GetRowCount(this Schema schema)
    {
        if (schema == null || schema.IsEmpty)
        {
            return 0;
        }
        return schema.Tables.MaxOrDefault(table => table.GetRowCount(), 1);
    }

    /// <summary>
    /// Unlike the overload above, a null or empty schema gives 1 here. No definitions gives 0, and
    /// definitions that name no table give 1. Otherwise the maximum is taken over only the tables
    /// those definitions reference. For example, definitions naming table T with 4 rows give 4 even
    /// if another table has 9; if no referenced table exists, the result is 1.
    /// </summary>
    public static int GetRowCount(this Schema schema, SchemaColumnDefinition[] definitions)
    {
        if (schema == null || schema.IsEmpty)
        {
            return 1;
        }
        if (definitions.IsNullOrEmpty())
        {
            return 0;
        }
        var tableIdentifiers = definitions.Where(def => def.TableIdentifier != null).Select(def => def.TableIdentifier).ToSet();
        if (!tableIdentifiers.Any())
        {
            return 1;
        } else
        {
            return schema.Tables.Where(table => tableIdentifiers.Contains(table.Key)).MaxOrDefault(table => table.GetRowCount(), 1);
        }
    }

    /// <summary>
    /// An empty schema has a row count of 0, so it is not single-row, and GetRow does not reject a
    /// positive index for it.
    /// </summary>
    public static bool IsSingleRow(this Schema schema)
    {
        return schema.GetRowCount() == 1;
    }

    /// <summary>
    /// Column definitions are taken from plain elements and from row 0 of each table, since every
    /// table row shares the same columns.
    /// </summary>
    public static IEnumerable<SchemaColumnDefinition> GetColumns(this Schema schema)
    {
        if (schema == null || schema.IsEmpty)
        {
            yield break;
        }
        foreach (var element in schema.PlainElements)
        {
            yield return SchemaColumnDefinition.From(element);
        }
        if (schema.Tables.IsNullOrEmpty())
        {
            yield break;
        }
        foreach (var table in schema.Tables)
        {
            foreach (var tableElement in table.GetRow(0))
            {
                yield return SchemaColumnDefinition.From(tableElement);
            }
        }
    }

    /// <summary>
    /// Returns null for a null schema rather than an empty sequence.
    /// </summary>
    public static IEnumerable<ISchemaElement> GetElements(this Schema schema)
    {
        return schema?.GetRow(0);
    }

    public static IEnumerable<ISchemaElement> GetElementsWithBounds(this Schema schema)
    {
        return schema.GetElements().Where(e => e.Bounds != Rectangle.Empty);
    }

    public static IEnumerable<SchemaElementTable> GetTablesWithBounds(this Schema schema)
    {
        // A null table list gives an empty sequence; tables need bounds that are set and
        // non-empty.
        return schema.Tables?.Where(t => t.Bounds.HasValue && t.Bounds != Rectangle.Empty) ?? Enumerable.Empty<SchemaElementTable>();
    }

    public static bool IsEmptySchema(this Schema schema, bool isSource)
    {
        if (schema == null) return true;
        // A non-empty schema is never treated as empty, whatever isSource is.
        if (schema.IsEmpty)
        {
            if (isSource)
            {
                // Lazy schema must be continue to detection to load the true schema.
                if (schema.IsLazy) return false;
                else return true;
            }
            // It is ok to be empty if it is excel and word and powerpoint
            else if (schema.Technology != DetectionType.Excel && schema.Technology != DetectionType.Word && schema.Technology != DetectionType.PowerPoint && schema.Technology != DetectionType.GoogleSheet)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Table columns are removed in place on the table object, so the schema is returned as is
    /// unless the table loses its last column; in that case a clone without that table is returned.
    /// Plain elements are removed by identifier into a clone. An unknown identifier returns the
    /// schema unchanged.
    /// </summary>
    public static Schema RemoveSchemaElement(this Schema schema, string identifier)
    {
        var element = schema.GetElements().GetElementByIdentifier(identifier);
        if (element == null) return schema;

        if (element.IsPartOfTable())
        {
            // Remove from table
            var table = schema.Tables.FirstOrDefault(table => table.Key == element.GetTableIdentifier());
            if (table == null) return schema;
            table.RemoveColumn(element.Key);
            if (!table.GetColumns().Any())
            {
                return schema.Clone(tables: schema.Tables.Except(new[] { table }).ToArray());
            }
            return schema;
        }

        var plainElements = schema.PlainElements.Where(e => !e.GetIdentifier().Equals(identifier));

        return schema.Clone(plainElements: plainElements.ToList());
    }

    public static Schema RemoveSchemaElements(this Schema schema, string query)
    {
        Schema modifiedSchema = schema;
        // Every row-0 element whose query matches, ignoring case, is removed, not just the first.
        var removedElements = schema.GetElements().Where(e => e.GetQuery().Equals(query, StringComparison.OrdinalIgnoreCase)).ToArray();
        if (removedElements.IsNullOrEmpty())
        {
            return modifiedSchema;
        }

        var tablesToBeRemoved = new List<SchemaElementTable>();

        foreach (var element in removedElements)
        {
            if (element.IsPartOfTable())
            {
                var table = modifiedSchema.Tables.FirstOrDefault(table => table.Key == element.GetTableIdentifier());

                if (table is not null)
                {
                    table.RemoveColumn(element.Key);

                    if (!table.GetColumns().Any())
                    {
                        tablesToBeRemoved.Add(table);
                    }
                }
            }
        }

        if (tablesToBeRemoved.Any())
        {
            // Tables emptied by the column removals are dropped in a single clone after the loop.
            modifiedSchema = modifiedSchema.Clone(tables: schema.Tables.Except(tablesToBeRemoved).ToArray());
        }

        // Matched plain elements are removed by Contains against the row-0 elements collected
        // above.
        var plainElements = modifiedSchema.PlainElements.Where(e => !removedElements.Contains(e));

        return modifiedSchema.Clone(plainElements: plainElements.ToList());
    }

    public static Schema AddSchemaElements(this Schema schema, IEnumerable<ISchemaElement> elements)
    {
        return schema.FromElements(elements, append: true);
    }

    /// <summary>
    /// With append false, the result holds only the given elements. The first element seen for a
    /// table adds a shallow clone of that table holding only that element's column. Later elements
    /// of the same table add their column to that clone. Elements not in a table must be
    /// SchemaElement instances, or the cast throws.
    /// </summary>
    public static Schema FromElements(this Schema schema, IEnumerable<ISchemaElement> schemaElements, bool append)
    {
        var tables = append ? schema.Tables.ToList() : new List<SchemaElementTable>();
        var plainElements = append ? schema.PlainElements.ToList() : new List<SchemaElement>();
        schemaElements.ForEach(e =>
        {
            if (e.TryGetTable(out var table))
            {
                var key = e.Key;
                var t = tables.FirstOrDefault(t => t.Key == table.Key);
                if (t == null)
                {
                    tables.Add(table.ShallowCloneByColumn(key));
                }
                else
                {
                    var elements = table.GetColumnElements(key).ToArray();
                    t.AddNewColumn(elements);
                }
            }
            else
            {
                plainElements.Add((SchemaElement)e);
            }
        });
        return schema.Clone(plainElements: plainElements, tables: tables);
    }

    /// <summary>
    /// Without a document identifiers context, the result is an already completed task with an
    /// empty array.
    /// </summary>
    public static Task<string[]> GetDocumentIdentifiersAsync(this Schema schema, CancellationToken token)
    {
        if (schema.IndicateElementData?.DocumentIdentifiersContext != null)
        {
            return schema.IndicateElementData?.DocumentIdentifiersContext.GetDocumentIdentifiersAsync(token);
        }
        return Task.FromResult(Array.Empty<string>());
    }

    public static bool IsWaitingForDocumentIdentifiers(this Schema schema)
    {
        var context = schema.IndicateElementData?.DocumentIdentifiersContext;
        return context != null && context.IsRunning;
    }

    /// <summary>
    /// Metadata needs indicated element data with a browser type and ComputerVision detection.
    /// </summary>
    public static bool CanCollectMetadata(this Schema schema)
    {
        return schema.IndicateElementData != null && schema.IndicateElementData.BrowserType != NBrowserType.None &&
            schema.DetectionTypeData.DetectionType == DetectionType.ComputerVision;
    }

    public static string GetUnableToLoadMessage(this Schema schema)
    {
        // A null schema gets only the unable-to-load text; a non-null schema also gets the
        // schema-is-empty text after a space.
        return UIAutomationNext.Properties.UiPath_UIAutomationNext.UnableToLoadSchema + (schema == null ? string.Empty : " " + UIAutomationNext.Properties.UiPath_UIAutomationNext.SchemaIsEmpty);
    }
}
