/*
 * Declares Try-pattern loading of a Schema from a CSV or a JSON file path.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IExternalSchemaLoader
{
    bool TryLoadSchemaFromCsv(string filePath, out Schema schema);

    bool TryLoadSchemaFromJson(string filePath, out Schema schema);
}
