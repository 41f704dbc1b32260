/*
 * Extraction scope: a whole Page (0, the default) or one Element.
 */
namespace UiPath.Semantic.Activities.Enums;

internal enum DOMExtractionNodeType
{
    Page,
    Element
}
