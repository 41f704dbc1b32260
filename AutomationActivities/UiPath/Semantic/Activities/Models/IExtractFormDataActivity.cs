/*
 * Activity contract that exposes only the field mappings used for form extraction.
 */
namespace UiPath.Semantic.Activities.Models;

internal interface IExtractFormDataActivity
{
    IDictionary<string, string> FieldMappings { get; }
}
