/*
 * Schema data source holding base64 file content, its file type and a range.
 */
using UiPath.UIAutomationNext.API.Enums;

namespace UiPath.Semantic.Activities.Contracts.Models;

public class Base64SchemaData : ISchemaData
{
    public string Base64 { get; set; }

    public FileType FileType { get; set; }

    public string Range { get; set; }
}
