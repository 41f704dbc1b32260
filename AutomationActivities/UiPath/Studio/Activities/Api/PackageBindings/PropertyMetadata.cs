using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    /// <summary>
    /// Serializable because PackageBindingMetadata holds instances of it; both names are null until
    /// assigned.
    /// </summary>
    [FeatureRequirement(Constants.PackageBindingsV1)]
    [Serializable]
    public class PropertyMetadata
    {
        /// <summary>
        /// The name of the ontology property i.e. Common.Amount
        /// </summary>
        public string ContractName { get; set; }

        /// <summary>
        /// The actual name of the property in the activity really for display purposes only
        /// </summary>
        public string PropertyName { get; set; }

    }
}
