using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.PackageBindings
{
    /// <summary>
    /// Marked serializable, so any added property must be serializable too, or instances stop
    /// serializing. Properties with a higher feature level stay null or false when unset.
    /// </summary>
    [FeatureRequirement(Constants.PackageBindingsV1)]
    [Serializable]
    public class PackageBindingProperty
    {
        /// <summary>
        /// The name of the property
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The value of the property
        /// </summary>
        public  string Value { get; set; }

        /// <summary>
        /// True if the value of the property is a VB expression, otherwise false
        /// </summary>
        public bool IsExpression { get; set; }

        /// <summary>
        /// True if the value of the property is an argument
        /// </summary>
        [FeatureRequirement(Constants.PackageBindingsV5)]
        public bool IsArgument { get; set; }

        /// <summary>
        /// The display name of the module that was used to create the activity.
        /// </summary>
        [FeatureRequirement(Constants.PackageBindingsV6)]
        public string DisplayName { get; set; }

        /// <summary>
        /// The description of the module that was used to create the activity.
        /// </summary>
        [FeatureRequirement(Constants.PackageBindingsV6)]
        public string Description { get; set; }

        ///  <summary>
        ///  The name of the property know in industries
        ///  </summary>
        [FeatureRequirement(Constants.PackageBindingsV7)]
        public string MappedPropertyName { get; set; }
    }
}
