/*
 * Builds a Schema from an external CSV or JSON file. For CSV, the first line supplies the column
 * headers and each later line becomes a DataTable row. The table is then wrapped as the single
 * table of an Excel-type schema that has no standalone elements. JSON is deserialised straight
 * into a Schema with Newtonsoft.Json. Both methods return false instead of throwing, and
 * exceptions are sent to telemetry.
 */
using System;
using System.Data;
using System.Linq;
using UiPath.Semantic.Activities.Extensions;
using UiPath.Semantic.Activities.Models;
using UiPath.Semantic.Activities.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.Semantic.Activities.Services
{
    internal class ExternalSchemaLoader :
        IExternalSchemaLoader
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly ISemanticTelemetryService _telemetryService;

        public ExternalSchemaLoader(IFileSystemService fileSystemService, ISemanticTelemetryService telemetryService)
        {
            _fileSystemService = fileSystemService;
            _telemetryService = telemetryService;
        }

        /// <summary>
        /// A blank path, a missing file or a file with only a header line all return false. An
        /// empty table is never produced.
        /// </summary>
        public bool TryLoadSchemaFromCsv(string path, out Schema schema)
        {
            schema = null;

            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            try
            {
                // The CSV is read with a comma delimiter straight from the path, not through
                // _fileSystemService. Read and parse errors fall into the catch below.
                var data = CsvData.ReadFromPath(path, ",");
                var lines = data?.Lines;
                if (lines is null || lines.Length <= 1) // no lines or only header line is found
                {
                    return false;
                }

                // copy all headers
                var headerRow = lines[0];
                var dataTable = new DataTable();
                // Columns are created from data.ColumnCount header cells. A duplicate header name
                // makes Columns.Add throw, so the method returns false.
                Enumerable.Range(0, data.ColumnCount).ForEach(idx => dataTable.Columns.Add(headerRow[idx]));

                // copy all data
                lines.Skip(1).ForEach(line =>
                {
                    var row = dataTable.NewRow();
                    // Values are placed by position. A line with more values than there are
                    // columns throws and fails the load. A shorter line leaves the remaining cells
                    // as DBNull.
                    line.ForEachWithIndex((val, idx) => row[idx] = val);
                    dataTable.Rows.Add(row);
                });

                // For example, "Name,Age" followed by "Ann,30" gives two columns and one row,
                // which is then converted into a schema element table.
                schema = new Schema(
                    Enums.DetectionType.Excel,
                    Array.Empty<SchemaElement>(),
                    new[] { dataTable.ToSchemaElementTable() });

                return true;
            }
            catch (Exception ex)
            {
                _telemetryService.SendException(ex);
                return false;
            }
        }

        public bool TryLoadSchemaFromJson(string filePath, out Schema schema)
        {
            schema = null;
            
            // A failed read returns false without any telemetry, unlike the deserialisation
            // failure below.
            if (!_fileSystemService.TryReadAllText(filePath, out var json))
            {
                return false;
            }

            try
            {
                schema = Newtonsoft.Json.JsonConvert.DeserializeObject<Schema>(json);
                return true;
            }
            catch (Exception ex)
            {
                // Malformed JSON, or JSON that does not fit Schema, ends up here and leaves schema
                // as null.
                _telemetryService.SendException(ex);
                return false;
            }
        }
    }
}
