/*
 * Holds the result of one detection: formatted plain elements, tables built against those
 * elements, raw elements, the captured image and timing data. The main constructor formats the
 * elements first, because the tables are formatted with them, and then numbers the first row
 * through UpdateIndexes. A key hash over the lowercased, sorted element keys and table columns is
 * computed once and cached. Clone copies the object, swaps in any given collections, clears that
 * cache and renumbers the first row. Emptiness is judged by the raw elements for single-input
 * detection and by the elements and tables otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.UIAutomationCore;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal class Schema
{
    /// <summary>
    /// Cached result of GetKeysHashCode. It stays null until first computed and is reset in Clone,
    /// because MemberwiseClone copies it.
    /// </summary>
    private int? _keysHashCode;

    public Schema()
    {
    }

    public Schema(
        DetectionType type,
        IEnumerable<SchemaElement> elements = null,
        IEnumerable<SchemaElementTable> tables = null,
        IEnumerable<IRawElement> rawElements = null)
        : this(new DetectionTypeData(type), elements, tables, rawElements)
    {
    }

    public Schema(DetectionTypeData type,
        IEnumerable<SchemaElement> elements,
        IEnumerable<SchemaElementTable> tables,
        IEnumerable<IRawElement> rawElements = null)
    {
        // The start time is stamped here, while the parameterless constructor leaves it at
        // default, so DetectionTime depends on which constructor ran.
        DetectionStartTime = DateTime.UtcNow;
        DetectionTypeData = type;
        PlainElements = elements.FormatElements()?.Cast<SchemaElement>().ToArray();
        // Must follow PlainElements, since the tables are formatted against the already formatted
        // elements.
        Tables = tables.FormatTables(PlainElements)?.ToArray();
        UpdateIndexes();
        RawElements = rawElements?.ToArray();
    }

    public DetectionTypeData DetectionTypeData { get; init; }

    public DetectionType Technology => DetectionTypeData.DetectionType;

    [JsonProperty("Elements")]
    public SchemaElement[] PlainElements { get; private set; }

    [JsonProperty("Tables")]
    public SchemaElementTable[] Tables { get; private set; }

    [JsonProperty]
    public IRawElement[] RawElements { get; private set; }

    public string ImageBase64 { get; set; }

    public Rectangle ImageArea { get; set; }

    public IDetectionData DetectionData { get; set; }

    /// <summary>
    /// Milliseconds from start to end, or 0 while DetectionEndTime is unset; a start and end 1.25
    /// seconds apart give 1250.
    /// </summary>
    public double DetectionTime
        => DetectionEndTime.HasValue
            ? (DetectionEndTime.Value - DetectionStartTime).TotalMilliseconds
            : 0;

    public bool IsLazy { get; set; }

    [JsonIgnore]
    public DateTime DetectionStartTime { get; set; }

    [JsonIgnore]
    public DateTime? DetectionEndTime { get; set; }

    [JsonIgnore]
    public IUiNodeX Node { get; set; }

    [JsonIgnore]
    public object JsonData { get; set; }

    /// <summary>
    /// Serializes JsonData under the name Metadata and leaves it out of the JSON when it is null.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public object Metadata => JsonData;

    [JsonIgnore]
    public IndicateElementData IndicateElementData { get; set; }

    [JsonIgnore]
    public bool IsEmpty => GetIsEmpty();

    /// <summary>
    /// Keys are lowercased and sorted, so element order and key casing don't change the hash. Table
    /// keys keep their case, but their columns are lowercased and sorted. For elements "B" and "a"
    /// the entry is "Elements: a,b". Once cached, the value does not follow later changes to the
    /// collections.
    /// </summary>
    public int GetKeysHashCode()
    {
        if (!_keysHashCode.HasValue)
        {
            var keys = new List<string>();
            if (PlainElements != null)
            {
                keys.Add("Elements: " + string.Join(",", PlainElements.Select(e => e.Key.ToLowerInvariant()).OrderBy(key => key)));
            }

            if (Tables != null)
            {
                var tableKeys = Tables.Select(e => $"{e.Key}: {string.Join(",", e.GetColumns().Select(column => column.ToLowerInvariant()).OrderBy(col => col))}").ToList();
                keys.AddRange(tableKeys);
            }

            _keysHashCode = keys.GetStringArrayHashCode();
        }

        return _keysHashCode.Value;
    }

    /// <summary>
    /// A null argument keeps the source's collection, while a given Optional replaces it, even with
    /// a null value. When omitted, PlainElements keeps the same array, RawElements gets a new array
    /// copy, and Tables stays the source's array unless tables is given.
    /// </summary>
    public Schema Clone(
        Optional<IEnumerable<SchemaElement>> plainElements = null,
        Optional<IEnumerable<IRawElement>> rawElements = null,
        Optional<IEnumerable<SchemaElementTable>> tables = null)
    {
        var schema = this.MemberwiseClone() as Schema;
        if (schema is not null)
        {
            // A supplied element set is formatted; if that yields null, the clone gets an empty
            // array rather than null.
            schema.PlainElements = plainElements is not null ? (plainElements.Value?.ToArray()).FormatElements()?.Cast<SchemaElement>().ToArray() ?? [] : PlainElements;
            schema.RawElements = rawElements is not null ? rawElements.Value?.ToArray() : RawElements?.ToArray();
            if (tables is not null)
            {
                // Formatted against the clone's elements, so this must come after PlainElements is
                // assigned.
                schema.Tables = tables.Value?.FormatTables(schema.PlainElements).ToArray();
            }

            schema._keysHashCode = default;
            schema.UpdateIndexes();

            return schema;
        }

        return null;
    }

    private bool GetIsEmpty()
    {
        // Single-input detection is judged only by its raw elements; other types count as empty
        // when both elements and tables are null or empty.
        if (Technology == DetectionType.SingleInput)
        {
            return RawElements == null || RawElements.Length == 0;
        }

        return PlainElements.IsNullOrEmpty() && Tables.IsNullOrEmpty();
    }

    /// <summary>
    /// Sets each element of row 0 to its position in that row; for example, the third element gets
    /// Index 2.
    /// </summary>
    private void UpdateIndexes()
    {
        var row = this.GetRow(0);
        for (int i = 0; i < row.Length; i++)
        {
            row[i].Index = i;
        }
    }
}
