/*
 * Declares setting auto anchors on DOM elements from a sequence of ElementAnchorData.
 */
using UiPath.Semantic.Activities.Models;

namespace UiPath.Semantic.Activities.Services.Contracts;

internal interface IDOMAnchor2Service
{
    void SetAutoAnchors(IEnumerable<ElementAnchorData> elementsAnchorData, IEnumerable<DOMRawUiNodeElement> elements);
}
