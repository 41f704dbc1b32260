namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The anchors found around an element: the one that names it best and all of them.
/// </summary>
internal class AutoAnchorsResult
{
    public DOMAutoAnchor MainAnchor { get; init; }

    public DOMAutoAnchor[] Anchors { get; init; }
}
