/*
 * Schema data source pointing to a file path and a range.
 */
namespace UiPath.Semantic.Activities.Contracts.Models;

public class FileSchemaData : ISchemaData
{
    public string FilePath { get; set; }

    public string Range { get; set; }
}
