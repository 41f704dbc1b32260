/*
 * Merges a dictionary into the target in place, adding new keys and overwriting existing ones, so
 * the argument's values win on duplicates; a null argument throws before anything changes.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace UiPath.Shared.Testing.Orchestrator.Extensions
{
    internal static class DictionaryExtensions
    {
        public static void AddRange<T, S>(this IDictionary<T, S> source, IDictionary<T, S> collection)
        {
            if (collection == null) throw new ArgumentNullException(nameof(collection));

            foreach (var item in collection)
            {
                if (!source.ContainsKey(item.Key))
                {
                    source.Add(item.Key, item.Value);
                }
                else
                {
                    source[item.Key] = item.Value;
                }
            }
        }
    }
}
