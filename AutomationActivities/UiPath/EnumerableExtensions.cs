namespace UiPath;

internal static class EnumerableExtensions
{
    /// <summary>
    /// Both sequences one after the other; a null sequence counts as empty.
    /// </summary>
    public static IEnumerable<T> ConcatSafe<T>(this IEnumerable<T> first, IEnumerable<T> second) =>
        (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>());

    public static HashSet<T> ToSet<T>(this IEnumerable<T> source) => new HashSet<T>(source);

    public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source) => source as IReadOnlyList<T> ?? source.ToList();

    /// <summary>
    /// The largest value that the selector gives for the items; the default value when there
    /// are none.
    /// </summary>
    public static TResult MaxOrDefault<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector, TResult defaultValue = default)
    {
        var values = source.Select(selector).ToList();
        return values.Count == 0 ? defaultValue : values.Max();
    }

    /// <summary>
    /// True when the predicate holds for every item with its index; true for no items.
    /// </summary>
    public static bool AllWithIndex<T>(this IEnumerable<T> source, Func<T, int, bool> predicate)
    {
        return source.Select((item, index) => predicate(item, index)).All(result => result);
    }

    public static bool AllWithIndex(this System.Collections.IEnumerable source, Func<object, int, bool> predicate)
    {
        return source.Cast<object>().AllWithIndex(predicate);
    }

    /// <summary>
    /// Whether one of the texts equals the value under the comparison.
    /// </summary>
    public static bool Contains(this IEnumerable<string> source, string value, StringComparison comparison)
    {
        return source.Any(item => string.Equals(item, value, comparison));
    }

    /// <summary>
    /// The only item; the default when there is none or more than one, where SingleOrDefault
    /// would throw.
    /// </summary>
    public static T SingleOrDefaultSafe<T>(this IEnumerable<T> source)
    {
        var items = source.Take(2).ToList();
        return items.Count == 1 ? items[0] : default;
    }

    /// <summary>
    /// The only item that meets the condition (any item, with no condition), as above.
    /// </summary>
    public static T SingleOrDefaultSafe<T>(this IEnumerable<T> source, Func<T, bool> predicate) =>
        (predicate == null ? source : source.Where(predicate)).SingleOrDefaultSafe();

    public static void ForEachWithIndex<T>(this IEnumerable<T> source, Action<T, int> action)
    {
        var index = 0;
        foreach (var item in source)
        {
            action(item, index++);
        }
    }

    /// <summary>
    /// The index of the first item equal to the given one; false when none is.
    /// </summary>
    public static bool TryGetElementFirstIndex<T>(this IEnumerable<T> source, T element, out int index)
    {
        index = 0;
        foreach (var item in source)
        {
            if (EqualityComparer<T>.Default.Equals(item, element))
            {
                return true;
            }

            index++;
        }

        index = -1;
        return false;
    }

    public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
    {
        key = pair.Key;
        value = pair.Value;
    }

    /// <summary>
    /// True for a null sequence or one without items; a string is a sequence of its characters.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source is null || !source.Any();

    /// <summary>
    /// The sequence itself when it is an array, else its items copied to one; null stays null.
    /// </summary>
    public static T[] AsArray<T>(this IEnumerable<T> source) => source as T[] ?? source?.ToArray();

    /// <summary>The items that are not null.</summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);

    /// <summary>
    /// The sequence itself when it is a read-only collection, else its items copied to an array.
    /// </summary>
    public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> source) => source as IReadOnlyCollection<T> ?? source.ToArray();

    /// <summary>Adds the items to the collection, one after the other.</summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// The items of both sequences in pairs, as far as the shorter one goes.
    /// </summary>
    public static IEnumerable<(TFirst First, TSecond Second)> Zip<TFirst, TSecond>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second) =>
        first.Zip(second, (a, b) => (a, b));

    /// <summary>
    /// The item with the greatest key, the first of equals; the default when there is none.
    /// </summary>
    public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) =>
        source.OrderByDescending(keySelector).FirstOrDefault();

    /// <summary>
    /// Removes the items that match; returns how many were removed.
    /// </summary>
    public static int RemoveWhere<T>(this IList<T> source, Func<T, bool> predicate)
    {
        var removed = 0;
        for (var i = source.Count - 1; i >= 0; i--)
        {
            if (predicate(source[i]))
            {
                source.RemoveAt(i);
                removed++;
            }
        }

        return removed;
    }
}
