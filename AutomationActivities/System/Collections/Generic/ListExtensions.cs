namespace System.Collections.Generic
{
    /// <summary>
    /// Searches of a list by a condition.
    /// </summary>
    internal static class ListExtensions
    {
        /// <summary>
        /// The index of the first item that meets the condition, or -1 when none does.
        /// </summary>
        public static int IndexOf<T>(this IList<T> list, Func<T, bool> predicate)
        {
            for (var i = 0; i < list.Count; i++)
            {
                if (predicate(list[i]))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
