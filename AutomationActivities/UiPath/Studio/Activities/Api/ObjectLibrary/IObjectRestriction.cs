/*
 * Restriction passed to the RegisterParentValidation setter: an object type and the content it
 * must carry.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectRestriction
    {
        string ObjectType { get; set; }

        IReadOnlyList<string> RequiredContent { get; set; }
    }
}
