using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What an advanced selector search found: the matches and, for each, the matches of its
/// ancestors; then the closest candidates when nothing matched, with their ancestors.
/// </summary>
internal interface IAdvancedSearchResponse
{
    IElementMatch[] Matches { get; }

    IElementMatch[][] AncestorMatches { get; }

    IElementMatch[] ClosestMatches { get; }

    IElementMatch[][] ClosestAncestorMatches { get; }
}
