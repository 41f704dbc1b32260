namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// An element match that carries the UI node it was found on.
/// </summary>
internal interface IUiNodeElementMatch : UiPath.Shared.Anchor2.ElementMatches.IElementMatch
{
    IUiNodeX Node { get; }

    /// <summary>
    /// The match's id in a search that also matched its ancestors, and the id of the ancestor
    /// match one level up.
    /// </summary>
    int Id { get; }

    int ParentId { get; }
}
