/*
 * Input for unstructured data extraction: a node, text, a file path, an input type, the schema as
 * both an array and a CSV string, and a delay.
 */
using UiPath.Semantic.Activities.Enums;
using UiPath.UIAutomationNext.Contracts;

namespace UiPath.Semantic.Activities.Models;

internal interface IExtractUnstructuredDataData
{
    IUiNodeX Node { get; }

    string Text { get; }

    string FilePath { get; }

    ExtractUnstructuredDataInputType InputType { get; }

    string[] Schema { get; }

    string SchemaAsCsvString { get; }

    int DelayAfter { get; }
}
