/*
 * Declares asynchronous computation of DOMRelation values over a sequence of DOM raw UI node
 * elements.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMRelationsService
{
    Task<IEnumerable<DOMRelation>> GetRelationsAsync(IEnumerable<DOMRawUiNodeElement> elements, CancellationToken token);
}
