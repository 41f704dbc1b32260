using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;

namespace UiPath.Shared.ObjectLibrary.Repositories
{
    /// <summary>
    /// The library as one repository over all of its sources. Reads look in every source, in the
    /// order given; writes go to the source that holds the object, and new roots go to the first
    /// source.
    /// </summary>
    internal class AggregateRepository
    {
        /// <summary>
        /// The sources are copied once; their order is fixed and decides which source answers a
        /// read.
        /// </summary>
        public AggregateRepository(IEnumerable<ObjectRepository> sources)
        {
            Sources = sources.ToList();
        }

        public IReadOnlyList<ObjectRepository> Sources { get; }

        /// <summary>
        /// Results follow the source order; objects listed by more than one source appear more than
        /// once.
        /// </summary>
        public async Task<IEnumerable<LibraryObject>> Enumerate(string parentRef, CancellationToken ct)
        {
            var all = new List<LibraryObject>();
            foreach (var source in Sources)
            {
                all.AddRange(await source.Enumerate(parentRef, ct));
            }

            return all;
        }

        public async Task<LibraryObject> Get(string reference, CancellationToken ct)
        {
            // Null when the reference is null or no source has it.
            return (await FindSource(reference, ct)).Object;
        }

        public async Task<LibraryObject> Add(LibraryObject obj, CancellationToken ct, string parentRef = null)
        {
            // A root goes to the first source and a child to its parent's source; no sources or an
            // unknown parent gives null and nothing is added.
            var source = parentRef == null ? Sources.FirstOrDefault() : (await FindSource(parentRef, ct)).Source;
            return source == null ? null : await source.Add(obj, ct, parentRef);
        }

        public async Task<LibraryObject> Update(LibraryObject obj, CancellationToken ct)
        {
            // Updates only an object that exists; an unknown one gives null and is not added.
            var source = (await FindSource(obj.Reference, ct)).Source;
            return source == null ? null : await source.Update(obj, ct);
        }

        public async Task Delete(string reference, CancellationToken ct)
        {
            // An unknown reference is left alone without error.
            var source = (await FindSource(reference, ct)).Source;
            if (source != null)
            {
                await source.Delete(reference, ct);
            }
        }

        public async Task<IEnumerable<string>> EnumerateContent(string reference, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            // An unknown object gives an empty list, not null.
            return source == null ? Enumerable.Empty<string>() : await source.EnumerateContent(reference, ct);
        }

        public async Task<string> AddContent(string reference, string contentName, string content, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            return source == null ? null : await source.AddContent(reference, contentName, content, ct);
        }

        public async Task<string> GetContent(string reference, string contentName, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            return source == null ? null : await source.GetContent(reference, contentName, ct);
        }

        public async Task DeleteContent(string reference, string contentName, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            if (source != null)
            {
                await source.DeleteContent(reference, contentName, ct);
            }
        }

        public async Task<string> GetAttribute(string reference, string contentName, string name, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            return source == null ? null : await source.GetAttribute(reference, contentName, name, ct);
        }

        public async Task<byte[]> GetImage(string reference, string contentName, string localId, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            return source == null ? null : await source.GetImage(reference, contentName, localId, ct);
        }

        public async Task<string> GetContentHash(string reference, string contentName, CancellationToken ct)
        {
            var source = (await FindSource(reference, ct)).Source;
            return source == null ? null : await source.GetContentHash(reference, contentName, ct);
        }

        /// <summary>
        /// The references of the objects of the type whose content holds the attribute value, from
        /// every source.
        /// </summary>
        public async Task<IEnumerable<string>> Search(string contentName, string attributeName, string value, string type, CancellationToken ct)
        {
            // Matches from all sources are joined in source order, duplicates kept.
            var all = new List<string>();
            foreach (var source in Sources)
            {
                all.AddRange(await source.Search(contentName, attributeName, value, type, ct));
            }

            return all;
        }

        protected async Task<(ObjectRepository Source, LibraryObject Object)> FindSource(string reference, CancellationToken ct)
        {
            // A null reference asks no source.
            if (reference != null)
            {
                // The first source that has the object wins when a reference is in more than one;
                // every call may cost one Get per source.
                foreach (var source in Sources)
                {
                    var obj = await source.Get(reference, ct);
                    if (obj != null)
                    {
                        return (source, obj);
                    }
                }
            }

            return (null, null);
        }
    }
}
