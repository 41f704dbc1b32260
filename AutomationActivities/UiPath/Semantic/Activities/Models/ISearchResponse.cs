using System.Collections.Generic;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.Semantic.Activities.Models;

/// <summary>
/// The elements of a semantic cache that a search matched.
/// </summary>
internal interface ISearchResponse
{
    IReadOnlyCollection<IElementMatch> Matches { get; }
}
