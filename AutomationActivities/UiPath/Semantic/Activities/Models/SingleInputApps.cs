/*
 * Holds single-input app and website settings, each a string-keyed list of entries with a title, a
 * selector and a plain-text flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UiPath.Semantic.Activities.Models
{
    internal class SingleInputAppsConfig
    {
        private IReadOnlyDictionary<string, IReadOnlyList<SingleInputAppData>> _apps;
        
        public IReadOnlyDictionary<string, IReadOnlyList<SingleInputAppData>> Apps
        {
            get => _apps;
            // Copied into a case-insensitive dictionary, so lookups ignore case; keys that differ
            // only by case make ToDictionary throw, and null stays null.
            set => _apps = value?.ToDictionary(x => x.Key, x => x.Value, StringComparer.InvariantCultureIgnoreCase);
        }
        
        /// <summary>
        /// Unlike Apps, this is stored as given, so key case counts.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<SingleInputAppData>> Websites { get; set; }
    }

    internal class SingleInputAppData
    {
        public string Title { get; set; }

        public string Selector { get; set; }

        public bool AllowPlainText { get; set; }
    }
}
