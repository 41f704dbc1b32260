using System;
using System.Collections.Concurrent;
using UiPath.Shared.Activities.Design.Contracts;

namespace UiPath.Shared.Activities.Design.Services
{
    /// <summary>
    /// The resolvers that decide which properties of a model type are enabled, by the model type;
    /// one shared instance, registered through <see cref="Register"/> and read through
    /// <see cref="Resolver"/>. A type registered again takes the later resolver.
    /// </summary>
    internal class PropertyRegistry : IPropertyRegister, IPropertyResolver
    {
        private static readonly PropertyRegistry s_instance = new();

        private readonly ConcurrentDictionary<Type, IModelPropertyResolver> _resolvers = new();

        public static IPropertyRegister Register => s_instance;

        public static IPropertyResolver Resolver => s_instance;

        void IPropertyRegister.Register(Type propertyType, IModelPropertyResolver resolver) => _resolvers[propertyType] = resolver;

        public IModelPropertyResolver Get(Type propertyType) =>
            propertyType != null && _resolvers.TryGetValue(propertyType, out var resolver) ? resolver : null;
    }
}
