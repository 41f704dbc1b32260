using System.Collections.Generic;
using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    /// <summary>
    /// Marked serializable, so PropertyMetadata must stay serializable, since the lists and the Key
    /// and Description properties hold it. Any list assigned must also serialize. All of them are
    /// null until assigned, not empty.
    /// </summary>
    [FeatureRequirement(Constants.PackageBindingsV1)]
    [Serializable]
    public class PackageBindingMetadata
    {
        /// <summary>
        /// The fullname of the activity type
        /// </summary>
        public string ActivityType { get; set; }

        /// <summary>
        /// The binding type (this should be Binding pr InBinding or OutBinding generally)
        /// </summary>
        public string BindingType { get; set; }

        /// <summary>
        /// The description of the metadata properties of each binding
        /// </summary>
        public IList<PropertyMetadata> PropertiesMetadata { get; set; }

        /// <summary>
        /// The identification key if there is any. This is the key to identify a resource in the objects library (that is not yet abstract)
        /// </summary>
        [ FeatureRequirement(Constants.PackageBindingsV3)]
        public PropertyMetadata Key { get; set; }

        /// <summary>
        /// The description in the common language for this binding
        /// </summary>
        [FeatureRequirement(Constants.PackageBindingsV3)]
        public PropertyMetadata Description { get; set; }

        /// <summary>
        /// Generic metadata
        /// </summary>
        [FeatureRequirement(Constants.PackageBindingsV3)]
        public IList<PropertyMetadata> Metadata { get; set; }
    }
}
