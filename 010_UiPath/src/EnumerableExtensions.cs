namespace UiPath;

internal static class EnumerableExtensions
{
    public static HashSet<T> ToSet<T>(this IEnumerable<T> source) => new HashSet<T>(source);

    /// <summary>
    /// True for a null sequence or one without items; a string is a sequence of its characters.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source is null || !source.Any();
}
