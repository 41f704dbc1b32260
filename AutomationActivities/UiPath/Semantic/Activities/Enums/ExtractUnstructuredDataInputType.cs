/*
 * Public input kinds for unstructured data extraction: text, file or UI element.
 */
namespace UiPath.Semantic.Activities.Enums
{
    public enum ExtractUnstructuredDataInputType
    {
        Text,
        File,
        UIElement
    }
}
