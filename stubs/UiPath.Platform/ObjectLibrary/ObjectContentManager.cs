// Stand-in for UiPath.Platform.ObjectLibrary.ObjectContentManager of the platform's object library:
// reads, writes and recomputes one kind of content. A package registers one manager per content
// name; the library calls it when it moves or upgrades objects of that content.
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Platform.ObjectLibrary
{
    public abstract class ObjectContentManager
    {
        private static readonly Dictionary<string, ObjectContentManager> s_managers = new Dictionary<string, ObjectContentManager>();

        public abstract Task RecomputeContent(ObjectRepository repo, LibraryObject obj, string contentName, CancellationToken ct);

        public abstract Task<object> ReadContent(ObjectRepository repo, LibraryObject obj, string contentName, CancellationToken ct);

        public abstract Task WriteContent(ObjectRepository repo, LibraryObject obj, object content, CancellationToken ct);

        /// <summary>The last manager registered under a content name replaces the earlier one.</summary>
        public static void Register(ObjectContentManager manager, string contentName)
        {
            lock (s_managers)
            {
                s_managers[contentName] = manager;
            }
        }
    }
}
