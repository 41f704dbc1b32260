/*
 * Declares filling click points on a DOMCache, with no return value.
 */
namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMClickPointInfoService
{
    void FillClickPoints(DOMCache cache);
}
