using System.Collections.Generic;
using System.Linq;
using UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Models.Interfaces;

namespace UiPath.Shared.Activities.Design.Controls.RemoteResourceBrowser.Utils
{
    /// <summary>
    /// A "simple" cache class for list of resources we expand and show to the user. Drive ids are used to identify the root, but doesn't have to be 'unique' to a resource.
    /// </summary>
    /// <typeparam name="T">Remote Resource generic type</typeparam>
    internal class LocationChildrenCache<T>  where T : IRemoteLocation
    {
        /// <summary>
        /// Fixed entry limit for the cache when no size is given.
        /// </summary>
        public const int DefaultCacheSize = 200;

        private readonly List<CachedEntry> _cachedLocations;
        private readonly System.Func<T,T,bool> _comparator;
        private readonly int _cacheSize;
        
        public LocationChildrenCache(System.Func<T,T,bool> comparator = null) : this(DefaultCacheSize, comparator) { }
        
        public LocationChildrenCache(int cacheSize, System.Func<T,T,bool> comparator = null)
        {
            _cacheSize = cacheSize;
            _comparator = comparator ?? DefaultComparator;
            _cachedLocations = new List<CachedEntry>(_cacheSize);
        }

        public bool HasCachedChildrenFor(T location, string pageKey = null) => _cachedLocations.Any(c => MatchesCachedEntry(c, location, pageKey));
        
        public IEnumerable<T> GetCachedChildrenFor(T location, string pageKey = null) => _cachedLocations.FirstOrDefault(c => MatchesCachedEntry(c, location, pageKey))?.Children;

        /// <summary>
        /// Any existing entry for the same location and page key is replaced; when full, the most
        /// recently added entry is evicted, not the oldest.
        /// </summary>
        public IEnumerable<T> AddToCache(T location, IEnumerable<T> children, string pageKey = null)
        {
            RemoveFromCache(location, pageKey);
            if (_cachedLocations.Count >= _cacheSize)
            {
                _cachedLocations.RemoveAt(_cachedLocations.Count - 1);
            }
            
            _cachedLocations.Add(new CachedEntry { Location = location, PageKey = pageKey, Children = children });
            return children;
        }

        public void RemoveFromCache(T location, string pageKey = null)
        {
            for (var i = _cachedLocations.Count - 1; i >= 0; i--)
            {
                if (MatchesCachedEntry(_cachedLocations[i], location, pageKey))
                {
                    _cachedLocations.RemoveAt(i);
                }
            }
        }
        
        // The `_comparator` can be used if custom logic is needed to allow for e.x. 'refreshing' the view
        public static bool DefaultComparator(T a, T b) => a.Id == b.Id && a.DriveId == b.DriveId && a.Uri == b.Uri;

        /// <summary>
        /// Page keys are compared exactly, so a null key matches only entries stored with a null
        /// key.
        /// </summary>
        private bool MatchesCachedEntry(CachedEntry entry, T location, string pageKey) => pageKey == entry.PageKey && _comparator(location, entry.Location);


        private sealed class CachedEntry
        {
            public T Location { get; set; }
            public string PageKey { get; set; }
            public IEnumerable<T> Children { get; set; }
        }
    }
}
