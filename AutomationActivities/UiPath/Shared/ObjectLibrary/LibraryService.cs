using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xaml;
using System.Xml;
using System.Xml.Linq;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Repositories;

namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// Reads the library's objects and turns their contents back into the objects they were written
    /// from. Contents are XAML; the images that the library keeps apart are put back when read.
    /// </summary>
    internal class LibraryService : ILibraryService
    {
        /// <summary>
        /// Set only by the public constructor; a subclass built with the protected one overrides
        /// Repo instead.
        /// </summary>
        private readonly Task<AggregateRepository> _repo;
        /// <summary>
        /// Defaults to the cache that keeps nothing, so every read goes to the library unless a
        /// subclass sets another.
        /// </summary>
        protected ICacheService _cacheService = NoCacheService.Instance;

        protected LibraryService()
        {
        }

        public LibraryService(Task<AggregateRepository> repo)
        {
            _repo = repo;
        }

        protected virtual Task<AggregateRepository> Repo => _repo;

        public virtual bool IsSupported(string featureKey = null)
        {
            // Only whether there is a repository; the feature key is not looked at.
            return Repo != null;
        }

        public async Task<LibraryObject> GetObject(string reference, CancellationToken ct)
        {
            // A null reference gives null without waiting for the repository.
            return reference == null ? null : await (await Repo).Get(reference, ct);
        }

        public async Task<LibraryObject> GetFirstParent(LibraryObject obj, string type, CancellationToken ct)
        {
            // Starts at the parent, so the object itself is never returned even when it has the
            // type; a null object or no matching ancestor gives null.
            var parent = await GetObject(obj?.ParentRef, ct);
            while (parent != null && parent.Type != type)
            {
                parent = await GetObject(parent.ParentRef, ct);
            }

            return parent;
        }

        /// <summary>Reads the first content of the object that the serialization info can read.</summary>
        public async Task<IObjectReference> FromLibraryObject(LibraryObject obj, SerializationInfo serInfo, CancellationToken ct)
        {
            var contents = (await (await Repo).EnumerateContent(obj.Reference, ct)).ToList();
            // The serialization info's order picks the content, not the order the repository lists
            // them in.
            var contentName = serInfo.GetCompatibleContentNames().FirstOrDefault(contents.Contains);
            return contentName == null ? null : await FromLibraryObject(obj, serInfo, contentName, ct);
        }

        public async Task<T> FromLibraryObject<T>(LibraryObject obj, SerializationInfo serInfo, CancellationToken ct)
            where T : IObjectReference
        {
            // Content of another type gives default, the same as no content.
            return await FromLibraryObject(obj, serInfo, ct) is T result ? result : default;
        }

        public async Task<IObjectReference> FromLibraryObject(LibraryObject obj, SerializationInfo serInfo, string contentName, CancellationToken ct)
        {
            var repo = await Repo;
            var hash = await repo.GetContentHash(obj.Reference, contentName, ct);
            // The hash is part of the key, so changed content misses the cache instead of
            // returning the old object, e.g. "r1/main/h2".
            var key = obj.Reference + "/" + contentName + "/" + hash;
            if (_cacheService.TryGet(key, out var cached))
            {
                return cached;
            }

            var data = await repo.GetContent(obj.Reference, contentName, ct);
            if (data == null)
            {
                return null;
            }

            var xml = XDocument.Parse(data);
            // Images go back into the XML before the XAML parse, which sees only the XML text.
            await ImageRef.Restore(xml, id => repo.GetImage(obj.Reference, contentName, id, ct));
            // Content that is not an object reference gives null and is not cached.
            if (XamlServices.Parse(xml.ToString(SaveOptions.DisableFormatting)) is not IObjectReference result)
            {
                return null;
            }

            // These come from the library and replace whatever the XAML held.
            result.Reference = obj.Reference;
            result.ContentHash = hash;
            _cacheService.Set(key, result);
            return result;
        }

        public async Task DeleteContent(string reference, string contentName, CancellationToken ct)
        {
            await (await Repo).DeleteContent(reference, contentName, ct);
        }

        /// <summary>The object as XAML.</summary>
        public static StringBuilder Serialize(IObjectReference source)
        {
            var data = new StringBuilder();
            // The writer is disposed before returning, so its output is flushed into data; the XML
            // declaration is left out.
            using (var writer = XmlWriter.Create(new StringWriter(data), new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                XamlServices.Save(writer, source);
            }

            return data;
        }
    }
}
