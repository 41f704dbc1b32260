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

    /// <summary>
    /// The item with the greatest key, the first of equals; the default when there is none.
    /// </summary>
    public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
        source.OrderByDescending(keySelector).FirstOrDefault();

    /// <summary>
    /// The item with the least key, the first of equals; the default when there is none.
    /// </summary>
    public static T MinByOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
        source.OrderBy(keySelector).FirstOrDefault();

    public static void AddRange<T>(this IList<T> list, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            list.Add(item);
        }
    }

    /// <summary>
    /// Whether both hold the same items by the comparison, in any order.
    /// </summary>
    public static bool ContentEquals<T>(this IReadOnlyCollection<T> first, IReadOnlyCollection<T> second, Func<T, T, bool> equals) =>
        first.Count == second.Count
        && first.All(a => second.Any(b => equals(a, b)))
        && second.All(b => first.Any(a => equals(a, b)));
}
