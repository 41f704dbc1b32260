/*
 * Names of the two connection sources; nameof yields the strings "Local" and "Service".
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV2)]
    public static class ConnectionSources
    {
        public const string Local = nameof(Local);
        public const string Service = nameof(Service);
    }
}
