namespace UiPath;

internal static class EnumerableExtensions
{
    public static HashSet<T> ToSet<T>(this IEnumerable<T> source) => new HashSet<T>(source);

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

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }
}
