using System;
using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Anchor2.ElementMatches;

namespace UiPath.Semantic.Activities.Models;

internal class SearchResponse : ISearchResponse
{
    /// <summary>
    /// This is a single shared instance over an empty array.
    /// </summary>
    public static SearchResponse Empty { get; } = new SearchResponse(Array.Empty<IElementMatch>());

    private SearchResponse(IReadOnlyCollection<IElementMatch> matches)
    {
        Matches = matches;
    }

    public IReadOnlyCollection<IElementMatch> Matches { get; }

    /// <summary>
    /// The matches are copied into an array, so later changes to the source sequence are not seen.
    /// A null sequence throws.
    /// </summary>
    public static SearchResponse From(IEnumerable<IElementMatch> matches) => new SearchResponse(matches.ToArray());
}
