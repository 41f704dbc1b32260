/*
 * String names of package binding types; nameof makes each value equal to its field name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV2)]
    public static class PackageBindingTypes
    {
        public const string Connection = nameof(Connection);

        /// <summary>
        /// The types from here on need later PackageBindings feature levels than Connection does.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.PackageBindingsV4)]
        public const string EventTrigger = nameof(EventTrigger);
        
        [FeatureRequirement(FeaturesSupport.PackageBindingsV4)]
        public const string Filter = nameof(Filter);
        
        [FeatureRequirement(FeaturesSupport.PackageBindingsV6)]
        public const string Property = nameof(Property);
    }
}
