/*
 * Declares collecting date-time groups over a DOMTree, with no return value.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMDateGroupService
{
    void CollectDateTimeGroups(DOMTree tree);
}
