/*
 * Mutable holder for the input to an unstructured-data extraction. The source may be a UI node,
 * raw text or a file path, alongside an InputType value, and the wanted schema is given as an
 * array.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;
internal class ExtractUnstructuredDataData : IExtractUnstructuredDataData
{
    public IUiNodeX Node { get; set; }
    public string Text { get; set; }
    public string FilePath { get; set; }
    public ExtractUnstructuredDataInputType InputType { get; set; }

    /// <summary>
    /// Schema and SchemaAsCsvString are separate settable properties, and nothing here keeps them
    /// in step.
    /// </summary>
    public string[] Schema { get; set; }
    public string SchemaAsCsvString { get; set; }

    public int DelayAfter { get; set; }
}
