// Stand-in for UiPath.Platform.ObjectLibrary.ObjectRepository of the platform's object library: one
// source of library objects with their contents, content attributes, images and content hashes.
// The platform keeps a source in a folder of the project; this stand-in keeps it in memory, for as
// long as the process runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Platform.ObjectLibrary
{
    public class ObjectRepository
    {
        private static readonly Dictionary<string, ObjectRepository> s_opened = new Dictionary<string, ObjectRepository>();
        private readonly object _sync = new object();
        private readonly Dictionary<string, LibraryObject> _objects = new Dictionary<string, LibraryObject>();
        private readonly Dictionary<string, Content> _contents = new Dictionary<string, Content>();
        private int _nextImageId;

        public ObjectRepository(string id)
        {
            Id = id;
        }

        public string Id { get; }

        /// <summary>The source at the location; opening the same location again gives the same source.</summary>
        public static ObjectRepository Open(string id, string uri)
        {
            lock (s_opened)
            {
                if (!s_opened.TryGetValue(uri ?? id, out var repo))
                {
                    s_opened[uri ?? id] = repo = new ObjectRepository(id);
                }

                return repo;
            }
        }

        public Task<LibraryObject> Add(LibraryObject obj, CancellationToken ct, string parentRef = null)
        {
            ct.ThrowIfCancellationRequested();
            var stored = obj.Clone();
            stored.Reference ??= Guid.NewGuid().ToString("N");
            stored.ParentRef = parentRef ?? obj.ParentRef;
            lock (_sync)
            {
                if (stored.ParentRef != null && !_objects.ContainsKey(stored.ParentRef))
                {
                    throw new InvalidOperationException($"The parent '{stored.ParentRef}' is not in the repository '{Id}'.");
                }

                _objects[stored.Reference] = stored;
            }

            return Task.FromResult(stored.Clone());
        }

        public Task<LibraryObject> Get(string reference, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult(reference != null && _objects.TryGetValue(reference, out var obj) ? obj.Clone() : null);
            }
        }

        public Task<LibraryObject> Update(LibraryObject obj, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                if (obj.Reference == null || !_objects.ContainsKey(obj.Reference))
                {
                    return Task.FromResult<LibraryObject>(null);
                }

                _objects[obj.Reference] = obj.Clone();
                return Task.FromResult(obj.Clone());
            }
        }

        /// <summary>Deletes the object, its descendants and all their contents.</summary>
        public Task Delete(string reference, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                var doomed = new List<string> { reference };
                for (int i = 0; i < doomed.Count; i++)
                {
                    doomed.AddRange(_objects.Values.Where(o => o.ParentRef == doomed[i]).Select(o => o.Reference));
                }

                foreach (var r in doomed)
                {
                    _objects.Remove(r);
                    foreach (var key in _contents.Keys.Where(k => _contents[k].Reference == r).ToList())
                    {
                        _contents.Remove(key);
                    }
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>The children of an object; a null reference gives the roots.</summary>
        public Task<IEnumerable<LibraryObject>> Enumerate(string parentRef, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult<IEnumerable<LibraryObject>>(_objects.Values.Where(o => o.ParentRef == parentRef).Select(o => o.Clone()).ToList());
            }
        }

        public Task<IEnumerable<string>> EnumerateContent(string reference, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult<IEnumerable<string>>(_contents.Values.Where(c => c.Reference == reference && c.Data != null).Select(c => c.Name).ToList());
            }
        }

        /// <summary>Stores the content of an object under a name and returns that name.</summary>
        public Task<string> AddContent(string reference, string contentName, string content, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                GetOrAddContent(reference, contentName).Data = content;
            }

            return Task.FromResult(contentName);
        }

        public Task<string> GetContent(string reference, string contentName, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult(FindContent(reference, contentName)?.Data);
            }
        }

        /// <summary>Deletes a content together with its attributes, images and hash.</summary>
        public Task DeleteContent(string reference, string contentName, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                _contents.Remove(Key(reference, contentName));
            }

            return Task.CompletedTask;
        }

        public Task AddAttribute(string reference, string contentName, string name, string value, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                GetOrAddContent(reference, contentName).Attributes[name] = value;
            }

            return Task.CompletedTask;
        }

        public Task<string> GetAttribute(string reference, string contentName, string name, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                string value = null;
                FindContent(reference, contentName)?.Attributes.TryGetValue(name, out value);
                return Task.FromResult(value);
            }
        }

        /// <summary>
        /// The references of the objects of a type (any type when null) whose content of that name
        /// holds the attribute with that value.
        /// </summary>
        public Task<IEnumerable<string>> Search(string contentName, string attributeName, string value, string type, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult<IEnumerable<string>>(_contents.Values
                    .Where(c => c.Name == contentName && c.Attributes.TryGetValue(attributeName, out var v) && v == value)
                    .Where(c => _objects.TryGetValue(c.Reference, out var o) && (type == null || o.Type == type))
                    .Select(c => c.Reference)
                    .ToList());
            }
        }

        /// <summary>Stores an image of a content and returns the image's reference.</summary>
        public Task<string> AddImage(string reference, string contentName, byte[] data, ImageFlags flags, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                var localId = "image" + (++_nextImageId);
                GetOrAddContent(reference, contentName).Images[localId] = data;
                return Task.FromResult(Key(reference, contentName) + "/" + localId);
            }
        }

        /// <summary>The id of an image within its content, as the content's data refers to it.</summary>
        public Task<string> GetLocalId(string imageRef, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return Task.FromResult(imageRef?.Substring(imageRef.LastIndexOf('/') + 1));
        }

        public Task<byte[]> GetImage(string reference, string contentName, string localId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                byte[] data = null;
                FindContent(reference, contentName)?.Images.TryGetValue(localId, out data);
                return Task.FromResult(data);
            }
        }

        public Task SetContentHash(string reference, string contentName, string hash, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                GetOrAddContent(reference, contentName).Hash = hash;
            }

            return Task.CompletedTask;
        }

        public Task<string> GetContentHash(string reference, string contentName, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            lock (_sync)
            {
                return Task.FromResult(FindContent(reference, contentName)?.Hash);
            }
        }

        private static string Key(string reference, string contentName) => reference + "/" + contentName;

        private Content FindContent(string reference, string contentName)
        {
            return _contents.TryGetValue(Key(reference, contentName), out var content) ? content : null;
        }

        private Content GetOrAddContent(string reference, string contentName)
        {
            if (reference == null || !_objects.ContainsKey(reference))
            {
                throw new InvalidOperationException($"The object '{reference}' is not in the repository '{Id}'.");
            }

            var key = Key(reference, contentName);
            if (!_contents.TryGetValue(key, out var content))
            {
                _contents[key] = content = new Content { Reference = reference, Name = contentName };
            }

            return content;
        }

        private class Content
        {
            public string Reference;
            public string Name;
            public string Data;
            public string Hash;
            public readonly Dictionary<string, string> Attributes = new Dictionary<string, string>();
            public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();
        }
    }
}
