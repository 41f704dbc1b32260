/*
 * Declares collecting radio button groups over a DOMTree, with no return value.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMExtractorRadioService
{
    void CollectRadioButtonGroups(DOMTree tree);
}
