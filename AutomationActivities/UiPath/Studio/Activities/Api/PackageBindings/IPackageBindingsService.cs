/*
 * Single entry point through which callers register package binding metadata with the host.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV1)]
    public interface IPackageBindingsService
    {
        void AddPackageBindingMetadata(PackageBindingMetadata packageBindingMetadata);
    }
}
