using System;

namespace UiPath.Shared.ObjectLibrary.Attributes
{
    /// <summary>
    /// Names the provider of the library metadata (the serialization info) of an object type that
    /// can be stored in the library.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    internal class ObjectRepositoryMetadataAttribute : Attribute
    {
        public ObjectRepositoryMetadataAttribute(Type providerType)
        {
            ProviderType = providerType;
        }

        public Type ProviderType { get; }
    }
}
