namespace System.Collections.Generic
{
    internal static class ReadOnlyDictionaryExtensions
    {
        /// <summary>
        /// The value under the key; the type's default when there is none.
        /// </summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;
    }
}
