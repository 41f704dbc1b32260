using System;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.Design;

namespace UiPath.Shared.ObjectLibrary
{
    internal static class ObjectReferenceExtensions
    {
        /// <summary>The serialization info that the object's type names through its metadata provider.</summary>
        public static SerializationInfo GetSerializationInfo(this IObjectReference source)
        {
            if (!MetadataProviderCache.TryGetProvider(source.GetType(), out var provider))
            {
                throw new InvalidOperationException($"Type {source.GetType()} has no object repository metadata.");
            }

            return provider.SerializationInfo;
        }

        /// <summary>Reads the object's content as an object of the template's type.</summary>
        public static Task<IObjectReference> FromLibraryObject(this ILibraryService library, LibraryObject obj, IObjectReference template, CancellationToken ct)
        {
            return library.FromLibraryObject(obj, template.GetSerializationInfo(), ct);
        }
    }
}
