/*
 * Model of one package binding; later feature levels add structured metadata, a key and a
 * description, all as binding properties.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    [FeatureRequirement(FeaturesSupport.PackageBindingsV1)]
    public interface IPackageBindingModel
    {
        string BindingType { get; set; }

        IList<PackageBindingProperty> Properties { get; set; }

        /// <summary>
        /// Metadata as plain text; MetadataV2 below carries metadata as a list of binding
        /// properties instead.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.PackageBindingsV2)]
        string Metadata { get; set; }

        [FeatureRequirement(FeaturesSupport.PackageBindingsV3)]
        IList<PackageBindingProperty> MetadataV2 { get; set; }

        [FeatureRequirement(FeaturesSupport.PackageBindingsV3)]
        PackageBindingProperty Key { get; set; }

        [FeatureRequirement(FeaturesSupport.PackageBindingsV3)]
        PackageBindingProperty Description { get; set; }
    }
}
