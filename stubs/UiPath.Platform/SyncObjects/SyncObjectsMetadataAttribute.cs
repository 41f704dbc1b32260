// Stand-in for UiPath.Platform.SyncObjects.SyncObjectsMetadataAttribute of the platform: names the
// ISyncObjectsMetadataProvider that syncs an activity's targets with the object library.
using System;

namespace UiPath.Platform.SyncObjects
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class SyncObjectsMetadataAttribute : Attribute
    {
        public SyncObjectsMetadataAttribute(Type providerType)
        {
            ProviderType = providerType;
        }

        public Type ProviderType { get; }
    }
}
