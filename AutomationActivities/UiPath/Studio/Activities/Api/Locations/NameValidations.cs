/*
 * Flag set for a name check: Valid is zero, and Duplicate | Invalid combine to 3.
 */
using System;
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Locations
{
	[FeatureRequirement(FeaturesSupport.VariableServiceV1)]
    [Flags]
    public enum NameValidations
    {
        Valid = 0,
        Duplicate = 1,
        Invalid = 2
    }
}
