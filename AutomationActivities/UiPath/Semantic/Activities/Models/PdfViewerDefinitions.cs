/*
 * Holds PDF viewer definitions; the array stays null unless set in an initializer.
 */
namespace UiPath.Semantic.Activities.Models;

internal class PdfViewerDefinitions
{
    public PdfViewerDefinition[] Definitions { get; init; }
}
