/*
 * Property key names for connection bindings; nameof makes each value equal to its field name, so
 * renaming a field also changes its key.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV2)]
    public static class ConnectionProperties
    {
        public const string ConnectionId = nameof(ConnectionId);
        public const string UseConnectionService = nameof(UseConnectionService);
        public const string Connector = nameof(Connector);
    }
}
