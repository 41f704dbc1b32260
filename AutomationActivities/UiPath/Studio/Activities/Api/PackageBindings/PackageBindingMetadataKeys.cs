/*
 * Metadata key names for package bindings; nameof makes each value equal to its own field name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV2)]
    public static class PackageBindingMetadataKeys
    {
        public const string PackageBinding = nameof(PackageBinding);
        public const string PackageBindingProperty = nameof(PackageBindingProperty);
    }
}
