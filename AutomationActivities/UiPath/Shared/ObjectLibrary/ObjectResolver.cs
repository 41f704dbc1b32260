using System.Collections.Concurrent;
using System.Threading;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Resolves, at run time, the object references of the activities against the object library
    /// that the robot's host hands in; without one, references stay as the workflow holds them.
    /// Resolved objects are kept by reference and content hash unless caching is turned off.
    /// </summary>
    internal static class ObjectResolver
    {
        private static readonly ConcurrentDictionary<string, IObjectReference> s_cache = new();
        private static volatile bool s_cachingDisabled;

        /// <summary>The object library of the running project, when the host has one.</summary>
        public static ILibraryService Library { get; set; }

        /// <summary>Every later resolution reads the library again, as a debugged project may change.</summary>
        public static void DisableCaching()
        {
            s_cachingDisabled = true;
            s_cache.Clear();
        }

        /// <summary>
        /// The library's content for the object's reference, or null when the object has no
        /// reference, there is no library, or the library has no such content.
        /// </summary>
        public static T Resolve<T>(IObjectReference obj, SerializationInfo serializationInfo) where T : class, IObjectReference
        {
            var library = Library;
            if (string.IsNullOrEmpty(obj?.Reference) || library == null || !library.IsSupported())
            {
                return null;
            }

            var key = obj.Reference + "/" + obj.ContentHash;
            if (!s_cachingDisabled && s_cache.TryGetValue(key, out var cached))
            {
                return cached as T;
            }

            var libraryObject = library.GetObject(obj.Reference, CancellationToken.None).GetAwaiter().GetResult();
            var resolved = libraryObject == null
                ? null
                : library.FromLibraryObject(libraryObject, serializationInfo, CancellationToken.None).GetAwaiter().GetResult() as T;
            if (resolved != null && !s_cachingDisabled)
            {
                s_cache[key] = resolved;
            }

            return resolved;
        }
    }
}
