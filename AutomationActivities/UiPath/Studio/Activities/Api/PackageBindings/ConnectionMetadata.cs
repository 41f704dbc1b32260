/*
 * Metadata key names for connections; each value is the same text as its field name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV4)]
    public static class ConnectionMetadata
    {
        public const string ParentResourceKey = "ParentResourceKey";

        public const string DisplayLabel = "DisplayLabel";
    }
}
