/*
 * Small dictionary helpers: one sets a megapixel request header from a size, one pulls UI nodes
 * from the first selector's matches, and two perform add-if-absent and get-or-create lookups on
 * any IDictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;

namespace UiPath.Semantic.Activities.Extensions
{
    internal static class DictionaryExtensions
    {
        /// <summary>
        /// Overwrites any existing value under the header key and returns the same dictionary for
        /// chaining.
        /// </summary>
        public static Dictionary<string, string> AddMegapixelsHeader(this Dictionary<string, string> headers, Size size)
        {
            headers["X-UIPATH-SEMANTIC-MP"] = size.GetMegapixels();
            return headers;
        }

        /// <summary>
        /// Reads only the first value the dictionary enumerates and ignores other selectors. A null
        /// result, a null first value, or a null or empty match list gives null rather than an
        /// empty array.
        /// </summary>
        public static IUiNodeX[] GetNodes(this IDictionary<ISelectorData, UiNodeMatchesResponse> result)
        {
            var matches = result?.Values.FirstOrDefault();
            if (matches == null)
            {
                return null;
            }

            var matchList = matches.Matches;
            if (matchList.IsNullOrEmpty())
            {
                return null;
            }

            return matchList.Select(match => match.NodeX).ToArray();
        }

        /// <summary>
        /// Adds the value under the key unless the key is there already; whether it was added.
        /// </summary>
        public static bool TryAdd<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, TV value)
        {
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        /// <summary>
        /// The factory runs only when the key is absent, and its result is stored, so later calls
        /// return that same value.
        /// </summary>
        public static TV GetOrAddValue<TK, TV>(
            this IDictionary<TK, TV> dict,
            TK key,
            Func<TV> factory)
        {
            if (dict.TryGetValue(key, out TV val))
            {
                return val;
            }

            TV newVal = factory();
            dict.Add(key, newVal);

            return newVal;
        }
    }
}
