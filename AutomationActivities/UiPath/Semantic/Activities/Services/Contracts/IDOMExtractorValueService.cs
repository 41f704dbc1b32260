/*
 * Declares collecting values across a DOMTree, with no return value.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractorValueService
{
    void CollectValues(DOMTree tree);
}
