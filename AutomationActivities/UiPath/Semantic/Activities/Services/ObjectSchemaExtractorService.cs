/*
 * Turns an arbitrary runtime object into a Schema of key/value elements and optional tables.
 * GetSchemaInternal hands the request source to TryParse, which checks the value's runtime type
 * and recurses into rows, dictionaries, JSON, collections and public properties, joining nested
 * keys with a space. Each branch returns a ParseResult, and results are combined upward. Blank or
 * unparsable input gives an empty manual schema. When plain text is allowed and a root string
 * yields only text, the universal extractor builds the schema instead.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Exceptions;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;

namespace UiPath.Semantic.Activities.Services;

/// <summary>
/// Extraction goes no deeper than MaxDepth, and a multi-row source at the root is rejected unless
/// tables are enabled.
/// </summary>
internal class ObjectSchemaExtractorService : BaseExtractor<ObjectSchemaExtractorRequest>, IObjectSchemaExtractorService
{
    /// <summary>
    /// Root is depth 0, so values at depths 0, 1 and 2 are read and anything at depth 3 is dropped;
    /// with a root dictionary, keys go at most three levels deep, such as "a b c".
    /// </summary>
    private const int MaxDepth = 2;
    /// <summary>
    /// Joins a parent key to a child key, so column "Name" under key "Customer" becomes "Customer
    /// Name".
    /// </summary>
    private const string KeySeparator = " ";
    /// <summary>
    /// Date values keep only the calendar day in this format; the time of day is discarded.
    /// </summary>
    private const string DefaultDateFormat = "yyyy-MM-dd";
    private readonly IUniversalExtractorService _universalExtractorService;
    private readonly ITaggedLogger _logger;

    // Property info caching to avoid repeated reflection overhead
    private static readonly IDictionary<Type, PropertyInfo[]> s_propertiesCache = new ConcurrentDictionary<Type, PropertyInfo[]>();

    public ObjectSchemaExtractorService(
        IUniversalExtractorService universalExtractorService,
        ITaggedLoggerFactory loggerFactory)
    {
        _universalExtractorService = universalExtractorService;
        _logger = loggerFactory.Create<ObjectSchemaExtractorService>();
    }

    /// <summary>
    /// Represents the result of a parse operation, containing extracted schema elements,
    /// the type of data source, and optional text representation.
    /// </summary>
    private record ParseResult(
        IEnumerable<SchemaElement> Elements,
        DataSourceType Type,
        string Text = "")
    {
        /// <summary>
        /// Gets a value indicating whether the parse result contains only text with no schema elements or tables.
        /// </summary>
        public bool IsTextBased => !string.IsNullOrWhiteSpace(Text) &&
                                  Elements.IsNullOrEmpty() &&
                                  Tables.IsNullOrEmpty();

        /// <summary>
        /// Gets or sets the schema element tables extracted from the source object.
        /// </summary>
        public IEnumerable<SchemaElementTable> Tables { get; init; }
    }

    /// <summary>
    /// The synchronous entry point runs PostProcessSchema on the result; the async override below
    /// returns the raw result of GetSchemaInternal.
    /// </summary>
    public Schema GetSchema(ObjectSchemaExtractorRequest request)
    {
        var schema = GetSchemaInternal(request);
        PostProcessSchema(schema);
        return schema;
    }

    protected override Task<Schema> GetSchemaInternalAsync(ObjectSchemaExtractorRequest request, CancellationToken token)
    {
        return Task.FromResult(GetSchemaInternal(request));
    }

    private Schema GetSchemaInternal(ObjectSchemaExtractorRequest request)
    {
        // Parsing starts at depth 0 with an empty key, so top-level keys get no prefix.
        if (request == null) throw new ArgumentNullException(nameof(request));

        if (!TryParse(request.Source, string.Empty, 0, request.EnableTables, out var result))
        {
            // A source that yields nothing usable, such as null, a blank string or a bare number
            // at the root, becomes an empty manual schema rather than an error.
            return new Schema(DetectionType.Manual, new List<SchemaElement>());
        }

        // Only a root string that is not JSON object or array data counts as text-based; if plain
        // text is off, such input gives a schema with no elements.
        if (request.EnablePlainText && result.IsTextBased)
        {
            return _universalExtractorService.GetSchema(new UniversalExtractorRequest
            {
                Type = UniversalExtractorType.Text,
                IndicatedData = new IndicatedData { Text = result.Text }
            });
        }

        return new Schema(DetectionType.Manual, result.Elements, result.Tables)
        {
            DetectionData = new ObjectDetectionData
            {
                DataSourceType = result.Type
            }
        };
    }

    /// <summary>
    /// Order matters: Schema and SchemaElement sequences come before the generic
    /// IEnumerable&lt;object&gt; test, and JObject, which is itself a sequence of tokens, comes
    /// before it too. Returns false for null or too-deep values and when nothing usable is found.
    /// </summary>
    private bool TryParse(
        object value,
        string key,
        int depth,
        bool enableTables,
        out ParseResult result)
    {
        // Initialize with default values
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.None);

        // Null is rejected here, so null dictionary values, row cells and list items add no
        // element.
        if (value == null || depth > MaxDepth)
            return false;

        // Primitives are accepted only below the root; at depth 0 a number or date matches no
        // branch and the method returns false, while a root string goes to TryParseString.
        var type = value.GetType();

        // Handle primitive types first (most common case)
        if (depth > 0 && IsPrimitive(value, type))
            return TryParsePrimitiveType(value, type, key, out result);

        // Create a prefix for keys at non-zero depths
        var prefix = string.IsNullOrWhiteSpace(key) ? string.Empty : $"{key}{KeySeparator}";

        // Handle specialized types in order of expected frequency
        if (value is Schema schemaObj)
        {
            // Keys from an existing schema are re-prefixed but not parsed again, so nested values
            // inside them are kept as they are.
            result = new ParseResult(
                new List<SchemaElement>(schemaObj.PlainElements.Select(x => SchemaElement.KeyValue($"{prefix}{x.Key}", x.Value))),
                DataSourceType.Schema);
            return true;
        }

        if (value is IEnumerable<SchemaElement> schemaElements)
        {
            result = new ParseResult(
                new List<SchemaElement>(schemaElements.Select(x => SchemaElement.KeyValue($"{prefix}{x.Key}", x.Value))),
                DataSourceType.SchemaElements);
            return true;
        }

        // Both parts are parsed at the same depth as the representation, so they add no nesting
        // level.
        if (value is ISchemaRepresentation schemaRepresentation)
        {
            // Process both plain elements and table elements if available
            var plainElementsResult = schemaRepresentation.PlainElements != null &&
                                    schemaRepresentation.PlainElements.Rows.Count > 0 &&
                                    TryParse(schemaRepresentation.PlainElements.Rows[0], key, depth, false,
                                        out var innerResult)
                ? innerResult
                : new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.DataTable);

            // TableElements is parsed with tables on, so at the root a set of DataTables reaches
            // the IEnumerable<DataTable> branch below.
            var tableElementsResult = enableTables &&
                                    !schemaRepresentation.TableElements.IsNullOrEmpty() &&
                                    TryParse(schemaRepresentation.TableElements, key, depth, true, out var tableResult)
                ? tableResult
                : new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.DataTable)
                {
                    Tables = Enumerable.Empty<SchemaElementTable>()
                };

            // Only the Tables of the table parse are kept, and its elements are dropped.
            result = new ParseResult(
                plainElementsResult.Elements,
                DataSourceType.SchemaRepresentation)
            {
                Tables = tableElementsResult.Tables
            };
            return true;
        }

        if (value is DataRow dataRow)
        {
            return TryParseDataRow(dataRow, prefix, depth, out result);
        }

        if (value is DataTable dataTable)
        {
            // At the root a whole DataTable is one table; below the root it is treated as a single
            // record taken from its first row.
            if (depth == 0)
            {
                if (!enableTables)
                {
                    // Without table support a root table cannot become one set of key/value pairs,
                    // so the call fails instead of keeping only one row.
                    throw new MultiRowDataSourceException();
                }

                result = new ParseResult(
                    Enumerable.Empty<SchemaElement>(),
                    DataSourceType.DataTable)
                {
                    Tables = new[]
                    {
                        dataTable.ToSchemaElementTable()
                    }
                };
                return true;
            }

            return TryParseDataTable(dataTable, key, depth, out result);
        }

        if (value is JObject jObject)
        {
            return TryParseJObject(jObject, key, depth, out result);
        }

        if (enableTables && depth == 0)
        {
            if (value is IEnumerable<DataTable> dataTables)
            {
                result = new ParseResult(
                    Enumerable.Empty<SchemaElement>(),
                    DataSourceType.DataTable)
                {
                    Tables = dataTables.Select(t => t.ToSchemaElementTable()).ToList()
                };
                return true;
            }
        }

        // Strings are IEnumerable<char>, not IEnumerable<object>, and dictionaries are sequences
        // of KeyValuePair structs, so neither matches here.
        if (value is IEnumerable<object> list)
        {
            if (depth == 0)
            {
                // A list at the root has many rows and is rejected, even when tables are enabled,
                // unless it matched the DataTable branch above.
                throw new MultiRowDataSourceException();
            }

            // Below the root only the first item stands for the list, at the same depth and key;
            // an empty list passes null and yields false.
            return TryParse(list.FirstOrDefault(), key, depth, false, out result);
        }

        if (value is IDictionary dictionary)
        {
            return TryParseDictionary(dictionary, prefix, depth, out result);
        }

        if (depth == 0)
        {
            // Only root strings are checked for JSON or text; nested strings were already handled
            // as primitives.
            if (value is string textToParse)
            {
                return TryParseString(textToParse, key, depth, enableTables, out result);
            }
        }

        // Handle complex objects as a last resort
        if (!IsPrimitive(value, type))
        {
            // Any other reference or struct type is read through its public instance properties.
            return TryParsePlainObject(value, type, prefix, depth, out result);
        }

        return false;
    }

    /// <summary>
    /// Attempts to parse a DataRow object into schema elements
    /// </summary>
    private bool TryParseDataRow(DataRow row, string prefix, int depth, out ParseResult result)
    {
        // The result wraps this same list, so items added in the loop appear in result even when
        // the method returns false.
        var elements = new List<SchemaElement>();
        result = new ParseResult(elements, DataSourceType.DataRow);

        for (var n = 0; n < row.Table.Columns.Count; n++)
        {
            // Each cell is keyed by column name and parsed one level deeper; DBNull cells return
            // false in TryParsePrimitiveType and add nothing.
            if (TryParse(row[n], $"{prefix}{row.Table.Columns[n].ColumnName}", depth + 1, false, out var innerResult))
            {
                elements.AddRange(innerResult.Elements);
            }
        }

        return elements.Any();
    }

    /// <summary>
    /// Attempts to parse a DataTable object into schema elements, primarily from the first row
    /// </summary>
    private bool TryParseDataTable(DataTable table, string key, int depth, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.DataTable);

        // On success the row's DataRow type is replaced with DataTable; on failure result keeps
        // the row parse's DataRow type.
        if (table.Rows.Count > 0 && TryParse(table.Rows[0], key, depth, false, out result))
        {
            result = result with { Type = DataSourceType.DataTable };
            return true;
        }

        return false;
    }

    /// <summary>
    /// Attempts to parse a JObject object into schema elements
    /// </summary>
    private bool TryParseJObject(JObject jObject, string key, int depth, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.JObject);

        // The JObject becomes a Dictionary<string, object> at the same depth, so its properties
        // are keyed and nested through TryParseDictionary.
        if (TryParse(jObject.ToObject<Dictionary<string, object>>(), key, depth, false, out var innerResult))
        {
            result = innerResult with { Type = DataSourceType.JObject };
            return true;
        }

        return false;
    }

    /// <summary>
    /// Attempts to parse a IDictionary object into schema elements
    /// </summary>
    private bool TryParseDictionary(IDictionary dictionary, string prefix, int depth, out ParseResult result)
    {
        var elements = new List<SchemaElement>();
        result = new ParseResult(elements, DataSourceType.Dictionary);

        if (dictionary == null)
            return false;

        // Keys become text through interpolation, so a key of 5 under prefix "x " gives "x 5".
        foreach (var k in dictionary.Keys)
        {
            if (TryParse(dictionary[k], $"{prefix}{k}", depth + 1, false, out var innerResult))
            {
                elements.AddRange(innerResult.Elements);
            }
        }

        return elements.Any();
    }

    /// <summary>
    /// Attempts to parse a JSON object (starting with '{') into schema elements
    /// </summary>
    private bool TryParseJsonObject(string value, string key, int depth, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.None);

        // The string is already trimmed by TryParseString, so a leading brace here means the whole
        // value is meant as a JSON object.
        if (string.IsNullOrWhiteSpace(value) || !value.StartsWith("{"))
            return false;

        try
        {
            // Passing key as the prefix works because root JSON always has an empty key; top-level
            // JSON properties are then parsed at depth 1.
            if (TryParseDictionary(
                    JsonConvert.DeserializeObject<Dictionary<string, object>>(value),
                    key,
                    depth,
                    out var objectResult))
            {
                result = objectResult with { Type = DataSourceType.Json };
                return true;
            }
        }
        catch(Exception ex)
        {
            // Bad JSON is logged and reported as false, so TryParseString keeps the input as plain
            // text.
            _logger.Exception(ex);
        }

        return false;
    }

    /// <summary>
    /// Attempts to parse a JSON array (starting with '[') into schema elements
    /// </summary>
    private bool TryParseJsonArray(string value, string key, int depth, bool enableTables, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.Json);

        if (string.IsNullOrWhiteSpace(value) || !value.StartsWith("["))
            return false;

        try
        {
            // Only an array of objects deserializes here; an array like [1,2] throws, is logged
            // and falls back to text.
            var dctLst = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(value);

            if (dctLst is null || dctLst.Count == 0)
                return false;
            
            // A table is tried first; when that fails, only the first object's fields are kept as
            // the schema.
            if (TryParseDictionaryCollection(dctLst, key, depth, enableTables, out var dictCollectionResult))
            {
                result = dictCollectionResult with { Type = DataSourceType.Json };
                return true;
            }

            if (TryParseDictionary(dctLst.FirstOrDefault(), key, depth, out var arrayResult))
            {
                result = arrayResult with { Type = DataSourceType.Json };
                return true;
            }
        }
        catch(Exception ex)
        {
            _logger.Exception(ex);
        }

        return false;

    }

    /// <summary>
    /// Attempts to parse a JSON List/Array object into schema elements
    /// </summary>
    /// <remarks>
    /// Parse dictionary collections and convert to tables.
    /// Tables are created when:
    /// - The collection exists at the root level (depth 0)
    /// - There are at least 2 dictionaries in the collection
    /// - Enable tables is checked
    /// - All dictionaries have at least 1 valid schema elements
    /// - All dictionaries have the same keys
    /// </remarks>
    private bool TryParseDictionaryCollection(List<Dictionary<string, object>> dctLst, string key, int depth,
        bool enableTables, out ParseResult result)
    {
        result = null;

        // Tables need tables enabled, the root level and at least two objects; a one-item array
        // always falls through to a single record.
        if (depth != 0 || dctLst.Count <= 1 || !enableTables)
            return false;

        ParseResult prev = null;
        var lstResults = new List<ParseResult>();

        foreach (var d in dctLst)
        {
            // Every object must yield at least one element, or the whole array is rejected as a
            // table.
            if (!TryParseDictionary(d, key, depth, out var dictResult) ||
                dictResult.Elements.IsNullOrEmpty())
                return false;

            lstResults.Add(dictResult);

            // Each later object is compared with the first one, since prev is set only once.
            if (prev == null)
            {
                prev = dictResult;
                continue;
            }

            var prevKeys = prev.Elements.Select(e => e.Key).ToSet();
            var dictKeys = dictResult.Elements.Select(e => e.Key).ToSet();

            // Keys are compared as sets after parsing, so null values drop out first;
            // [{"a":1,"b":2},{"a":3,"b":null}] gives {a,b} against {a} and no table.
            if (prevKeys.Count != dictKeys.Count || prevKeys.Any(s1 => !dictKeys.Contains(s1)))
                return false;
        }

        if (prev == null)
            return false;

        // Convert all elements to a table
        var dt = new DataTable();

        // Columns follow the key order of the first object; later rows fill cells by key name, so
        // their key order does not matter.
        prev.Elements.ForEach(e => dt.Columns.Add(e.Key));
        lstResults.ForEach(r =>
            {
                var row = dt.NewRow();
                // RawValue is preferred to the formatted Value when it is set.
                r.Elements.ForEach(elem => row[elem.Key] = elem.RawValue ?? elem.Value);
                dt.Rows.Add(row);
            }
        );

        // The table result holds no plain elements, so the schema has only the table.
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.DictionaryCollection)
        {
            Tables = new[] { dt.ToSchemaElementTable() }
        };
        return true;
    }

    /// <summary>
    /// Attempts to parse a JSON string (either object or array) into schema elements
    /// </summary>
    private bool TryParseJson(string value, string key, int depth, bool enableTables, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.Json);

        if (string.IsNullOrWhiteSpace(value))
            return false;

        // The object form is tried before the array form; each checks its own leading bracket, so
        // at most one can succeed.
        if (TryParseJsonObject(value, key, depth, out var objectResult))
        {
            result = objectResult;
            return true;
        }

        if (TryParseJsonArray(value, key, depth, enableTables, out var arrayResult))
        {
            result = arrayResult;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Attempts to parse a string (either object or array) into schema elements
    /// </summary>
    private bool TryParseString(string value, string key, int depth, bool enableTables, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.Text);

        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }
        // Trimming lets JSON with leading whitespace still match the leading-brace checks.
        value = value.Trim();

        if (TryParseJson(value, key, depth, enableTables, out var jsonResult))
        {
            result = jsonResult;
            return true;
        }

        // Any non-blank string that is not valid JSON succeeds as text, so this method returns
        // false only for blank input.
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.Text, value);
        return true;
    }

    /// <summary>
    /// Attempts to parse an object by extracting its properties into schema elements
    /// </summary>
    private bool TryParsePlainObject(object value, Type type, string prefix, int depth, out ParseResult result)
    {
        var elements = new List<SchemaElement>();
        result = new ParseResult(elements, DataSourceType.Object);

        // Properties come from the cache keyed by the runtime type, so each type is reflected once
        // per process.
        foreach (var p in GetProperties(type))
        {
            object innerValue;

            try
            {
                // Getters that throw, including indexers called without an index, are skipped
                // rather than failing the whole parse.
                innerValue = p.GetValue(value);
            }
            catch
            {
                continue;
            }

            if (innerValue == null)
            {
                // A null property still adds its key with no value, unlike null dictionary values
                // or cells, which add nothing.
                elements.Add(SchemaElement.KeyOnly($"{prefix}{p.Name}"));
                continue;
            }

            // A blank string property adds nothing, because TryParsePrimitiveType rejects blank
            // strings while null properties were kept above.
            if (TryParse(innerValue, $"{prefix}{p.Name}", depth + 1, false, out var propertyResult))
            {
                elements.AddRange(propertyResult.Elements);
            }
        }

        return elements.Any();
    }

    /// <summary>
    /// Attempts to parse a primitive type into a schema element
    /// </summary>
    private static bool TryParsePrimitiveType(object value, Type type, string key, out ParseResult result)
    {
        result = new ParseResult(Enumerable.Empty<SchemaElement>(), DataSourceType.Primitive);

        if (value == null || value is DBNull)
        {
            return false;
        }

        // Handle date/time types with specific formatting
        if (value is DateTimeOffset dto)
        {
            // The offset is dropped and the DateTime part, the clock time at that offset, is
            // formatted below.
            return TryParsePrimitiveType(dto.DateTime, typeof(DateTime), key, out result);
        }
        
        if (value is DateTime dt)
        {
            result = new ParseResult(
                new[]
                {
                    new SchemaElement(key)
                    {
                        // Invariant culture keeps the same digits and separators whatever the
                        // machine culture is.
                        Value = dt.ToString(DefaultDateFormat, CultureInfo.InvariantCulture),
                        DateFormat = DefaultDateFormat
                    }
                },
                DataSourceType.Primitive);
            return true;
        }

        // Handle enum values
        if (type.IsEnum)
        {
            // Enum values are stored by member name; a value that matches no single named member
            // gets a null name.
            result = new ParseResult(
                new[] { SchemaElement.KeyValue(key, Enum.GetName(type, value)) },
                DataSourceType.Primitive);
            return true;
        }

        // Handle numeric and simple types
        if (type.IsPrimitive || value is decimal)
        {
            // Invariant formatting gives "1.5" for 1.5m on any culture; bool gives "True", and
            // char gives the character itself.
            result = new ParseResult(
                new[] { SchemaElement.KeyValue(key, Convert.ToString(value, CultureInfo.InvariantCulture)) },
                DataSourceType.Primitive);
            return true;
        }

        // Handle remaining simple types that can be represented as strings
        if (value is Guid || value is TimeSpan)
        {
            result = new ParseResult(
                new[] { SchemaElement.KeyValue(key, value.ToString()) },
                DataSourceType.Primitive);
            return true;
        }

        // Handle strings (should always be the last check in primitive types)
        if (value is string str && !string.IsNullOrWhiteSpace(str))
        {
            result = new ParseResult(
                new[] { SchemaElement.KeyValue(key, str) },
                DataSourceType.Primitive);
            return true;
        }

        // Blank strings and types not listed above give no element.
        return false;
    }

    /// <summary>
    /// Determines if a value should be treated as a primitive type based on its .NET type
    /// </summary>
    private static bool IsPrimitive(object value, Type type)
    {
        // Null and strings count as primitive here, so a null or string below the root goes to
        // TryParsePrimitiveType instead of the object branches.
        return
            type.IsPrimitive ||
            type.IsEnum ||
            value is decimal ||
            value == null ||
            value is DateTime ||
            value is DateTimeOffset ||
            value is Guid ||
            value is TimeSpan ||
            value is string;
    }

    /// <summary>
    /// Gets cached properties for a type to avoid repeated reflection calls
    /// </summary>
    private static PropertyInfo[] GetProperties(Type type)
    {
        if (type == null)
            return Array.Empty<PropertyInfo>();

        if (s_propertiesCache.TryGetValue(type, out var properties))
            return properties;

        // Only public instance properties are read; static and non-public members are never part
        // of the schema.
        properties = type.GetProperties(
            BindingFlags.Public |
            BindingFlags.Instance);

        // Two threads can both reflect the same type at once; the entry written last is kept, and
        // both hold the same properties.
        s_propertiesCache[type] = properties;

        return properties;
    }
}
