namespace UiPath.Semantic.Activities.Extensions
{
    using System.Collections.Generic;

    /// <summary>
    /// Extensions for <see cref="ISet{T}"/>.
    /// </summary>
    internal static class ISetExtensions
    {
        /// <summary>
        /// Returns a read-only version of <paramref name="set"/>.
        /// </summary>
        /// <typeparam name="T">The generic type of the sets to operate with.</typeparam>
        /// <param name="set">The original <see cref="ISet{T}"/>.</param>
        /// <returns>An <see cref="IReadOnlySet{T}"/> wrapper for set.</returns>
        public static IReadOnlySet<T> ToReadOnlySet<T>(this ISet<T> set)
        {
            // This is a view, not a copy, so callers see later changes to the set.
            return set as IReadOnlySet<T> ?? new ReadOnlySetView<T>(set);
        }

        private sealed class ReadOnlySetView<T> : IReadOnlySet<T>
        {
            private readonly ISet<T> _set;

            public ReadOnlySetView(ISet<T> set) => _set = set;

            public int Count => _set.Count;

            public bool Contains(T item) => _set.Contains(item);

            public IEnumerator<T> GetEnumerator() => _set.GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _set.GetEnumerator();
        }
    }
}
