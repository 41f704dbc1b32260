using System;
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
    }
}
