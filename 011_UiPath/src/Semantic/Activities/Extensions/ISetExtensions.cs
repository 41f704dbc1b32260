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
            // This is a cast, not a copy, so callers see later changes to the set. It throws
            // InvalidCastException if the runtime type does not implement IReadOnlySet<T>.
            return (IReadOnlySet<T>)set;
        }
    }
}
