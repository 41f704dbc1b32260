using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using UiPath.Semantic.Activities.Enums;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Services;
using Newtonsoft.Json.Linq;
using UiPath.UIAutomationNext.Extensions;
using UiPath.Semantic.Activities.Contracts.Models;


namespace UiPath.Semantic.Activities.Contracts.Models
{
    /// <summary>
    /// Represents a schema data extracted from an application.
    /// </summary>
    public class SchemaData : ISchemaData
    {
        internal SchemaData(Schema rawSchema)
        {
            RawSchema = rawSchema;
        }

        internal Schema RawSchema { get; set; }

        /// <summary>
        /// Gets the top key-value elements.
        /// </summary>
        public IEnumerable<SchemaElementData> PlainElements => RawSchema.PlainElements?.Select(e => new SchemaElementData(e)) ?? Enumerable.Empty<SchemaElementData>();

        /// <summary>
        /// Get the table elements.
        /// </summary>
        public IEnumerable<SchemaTableData> TableElements => RawSchema.Tables?.Select(table => new SchemaTableData(table)) ?? Enumerable.Empty<SchemaTableData>();

        /// <summary>
        /// Gets the base64 string of the image.
        /// </summary>
        public string ImageBase64 => RawSchema.ImageBase64;

        /// <summary>
        /// Gets the document type inferred.
        /// </summary>
        public string DocType => RawSchema.DetectionTypeData.DetectionType.ToString();

        /// <summary>
        /// Gets the path of the file from where the schema was inferred.
        /// </summary>
        public string FilePath => RawSchema.IndicateElementData?.FilePath;

        /// <summary>
        /// Extracts SchemaData from any object.
        /// Node and TargetApp cause the most accurate extraction.
        /// Alternative sources are supported, but they might produce some unwanted results.
        /// </summary>
        public static SchemaData From(object input)
        {
            // Template forms are tried first, in this order. An input that is not a usable
            // template, including one that fails to convert, drops through to the extractor.
            if (input is string str && TryAsSchemaDataTemplate(str, out var fromString))
            {
                return new SchemaData(fromString);
            }
            if (input is JObject obj && TryAsSchemaDataTemplate(obj, out var fromJson))
            {
                return new SchemaData(fromJson);
            }
            if (input is SchemaDataTemplate newTemplate && TryFromSchemaDataTemplate(newTemplate, out var fromTemplate))
            {
                return new SchemaData(fromTemplate);
            }
            var request = new ObjectSchemaExtractorRequest { Source = input, EnableTables = true };
            // Fall back to ObjectSchema
            return new SchemaData(RuntimeServiceResolver.Get<IObjectSchemaExtractorService>().GetSchema(request));
        }

        /// <summary>
        /// Tries to instantiate a schema template from a JObject by casting to SchemaDataTemplate.
        /// </summary>
        private static bool TryAsSchemaDataTemplate(JObject input, out Schema schema)
        {
            schema = null;
            // Any deserialization error means the input is not a template, so From falls back
            // instead of throwing.
            try
            {
                return TryFromSchemaDataTemplate(input.ToObject<SchemaDataTemplate>(), out schema);
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Tries to instantiate a schema template from a string by casting to SchemaDataTemplate.
        /// </summary>
        private static bool TryAsSchemaDataTemplate(string input, out Schema schema)
        {
            schema = null;
            // Same rule as the JObject overload: any failure returns false.
            try
            {
                return TryFromSchemaDataTemplate(input.ToObject<SchemaDataTemplate>(), out schema);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Tries to convert a SchemaDataTemplate instance into a Schema instance.
        /// </summary>
        private static bool TryFromSchemaDataTemplate(SchemaDataTemplate asTemplate, out Schema schema)
        {
            schema = null;
            try
            {
                if (asTemplate == null) return false;
                // Empty collections pass this check but are later rejected by the IsEmpty test.
                if (asTemplate.Fields == null && asTemplate.Tables == null) return false;
                // Baseline with no fields, so tables can still be attached when Fields is null or
                // empty.
                var result = new Schema(DetectionType.Manual, Enumerable.Empty<SchemaElement>(), Array.Empty<SchemaElementTable>());
                if (asTemplate.Fields?.Count > 0)
                {
                    // This replaces the baseline. Values are kept as text, so 12 becomes "12" and
                    // null stays null.
                    result = new Schema(DetectionType.Manual, asTemplate.Fields.Select(f => new SchemaElement(f.Key) { Value = f.Value?.ToString() }));
                }
                if (asTemplate.Tables?.Length > 0)
                {
                    // Tables missing Columns or Values are dropped silently rather than failing
                    // the template.
                    var tables = asTemplate.Tables.Where(t => t.Columns != null && t.Values != null).Select(t =>
                    {
                        var table = new DataTable(t.Name);
                        t.Columns.ForEach(c => table.Columns.Add(c));
                        t.Values.ForEach(r =>
                        {
                            var row = table.NewRow();
                            // Cell idx goes to column idx. A longer row throws and rejects the
                            // template, and a shorter row leaves its trailing cells as DBNull.
                            r.ForEachWithIndex((v, idx) =>
                            {
                                row[idx] = v;
                            });
                            table.Rows.Add(row);
                        });
                        return table.ToSchemaElementTable();
                    });
                    // Materialized once so the length check and Clone see the same built tables.
                    var tablesArray = tables.ToArray();
                    if (tablesArray.Length > 0)
                    {
                        result = result.Clone(tables: tablesArray);
                    }
                }
                // A template that yields no fields and no tables counts as failure, so From falls
                // back to extraction.
                if (!result.IsEmpty)
                {
                    schema = result;
                    return true;
                }
            }
            catch { }
            return false;
        }
    }
}
