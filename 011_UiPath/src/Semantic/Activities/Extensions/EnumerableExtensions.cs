using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Semantic.Activities.Extensions;

internal static class EnumerableExtensions
{
    public static string ToSemanticDescription(this IEnumerable<string> labels)
    {
        // Quotes are removed, e.g. "First" and "\"Name\"" give "First - Name". An empty sequence
        // gives an empty string.
        return string.Join(" - ", labels).Replace("\"", string.Empty);
    }
}
