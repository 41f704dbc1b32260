namespace UiPath;

internal static class EnumerableExtensions
{
    /// <summary>
    /// True for a null sequence or one without items; a string is a sequence of its characters.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source is null || !source.Any();

    /// <summary>
    /// The sequence itself when it is an array, else its items copied to one; null stays null.
    /// </summary>
    public static T[] AsArray<T>(this IEnumerable<T> source) => source as T[] ?? source?.ToArray();

    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }
}
