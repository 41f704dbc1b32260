using System;
using System.Collections.Concurrent;
using System.Reflection;
using UiPath.Shared.ObjectLibrary.Attributes;

namespace UiPath.Shared.ObjectLibrary.Design
{
    /// <summary>
    /// The metadata providers named by the ObjectRepositoryMetadata attribute of object types, one
    /// instance per type; a type without the attribute has none.
    /// </summary>
    internal static class MetadataProviderCache
    {
        private static readonly ConcurrentDictionary<Type, IObjectRepositoryMetadataProvider> s_providers = new ConcurrentDictionary<Type, IObjectRepositoryMetadataProvider>();

        public static bool TryGetProvider<T>(out IObjectRepositoryMetadataProvider provider)
        {
            return TryGetProvider(typeof(T), out provider);
        }

        public static bool TryGetProvider(Type type, out IObjectRepositoryMetadataProvider provider)
        {
            provider = s_providers.GetOrAdd(type, t =>
            {
                var attribute = t.GetCustomAttribute<ObjectRepositoryMetadataAttribute>(true);
                return attribute == null ? null : (IObjectRepositoryMetadataProvider)Activator.CreateInstance(attribute.ProviderType);
            });
            return provider != null;
        }
    }
}
