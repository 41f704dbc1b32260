/*
 * Represents one extracted value that belongs to a table column and keeps a back-reference to its
 * owning table. The back-reference is excluded from JSON, and TableKey is derived from it, so a
 * cell only knows its table after a table assigns one. Clone builds a cell that copies this cell's
 * data under an optionally new key, From converts any schema element into a cell bound to a given
 * table, and KeyOnly creates an empty cell that only names a column.
 */
using System.Diagnostics;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationCore;

namespace UiPath.Semantic.Activities.Models;

[DebuggerDisplay("Key={Key}, Table={Table.Key}, Value={Value}, Area={Bounds}")]
internal class SchemaElementCell : SchemaElement
{
    public SchemaElementCell() { }
    public SchemaElementCell(string key) : base(key) { }

    [JsonIgnore]
    public SchemaElementTable Table { get; set; }
    [JsonIgnore]
    public string TableKey => Table?.Key;

    /// <summary>
    /// Each Optional argument that is null keeps this cell's current value. A supplied Optional,
    /// even one carrying null, replaces the value. A null key keeps the current Key.
    /// </summary>
    public override ISchemaElement Clone(string key = default, Optional<string> value = default, Optional<string> transformation = default, Optional<string> dateFormat = default, Optional<string> rawValue = default)
    {
        return new SchemaElementCell(key ?? Key)
        {
            Value = value is null ? Value : value.Value,
            RawValue = rawValue is null ? RawValue : rawValue.Value,
            Transformation = transformation is null ? Transformation : transformation.Value,
            DateFormat = dateFormat is null ? DateFormat : dateFormat.Value,
            Bounds = Bounds,
            RawElement = RawElement,
            RawLabel = RawLabel,
            PossibleDateFormats = PossibleDateFormats,
            RawKey = RawKey,
            KeyBounds = KeyBounds,
            PageIndex = PageIndex,
            Table = Table,
            Index = Index,
            ErrorMessage = ErrorMessage
        };
    }

    /// <summary>
    /// Copies the element's data fields and attaches the cell to the given table. Index is not set
    /// here and keeps its default.
    /// </summary>
    public static SchemaElementCell From(ISchemaElement element, SchemaElementTable table)
    {
        return new SchemaElementCell(element.Key)
        {
            Bounds = element.Bounds,
            DateFormat = element.DateFormat,
            RawElement = element.RawElement,
            RawLabel = element.RawLabel,
            PossibleDateFormats = element.PossibleDateFormats,
            RawKey = element.RawKey,
            KeyBounds = element.KeyBounds,
            PageIndex = element.PageIndex,
            RawValue = element.RawValue,
            Transformation = element.Transformation,
            Value = element.Value,
            Table = table,
            ErrorMessage = element.ErrorMessage,
        };
    }

    /// <summary>
    /// Produces a value-less cell used as a placeholder for a column in rows that have no data for
    /// it.
    /// </summary>
    public static SchemaElementCell KeyOnly(string key) => new SchemaElementCell(key);
}
