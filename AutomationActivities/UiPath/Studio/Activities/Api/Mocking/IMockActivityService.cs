using System;
using System.Collections.Generic;
using System.Activities;
using System.Activities.Presentation.Model;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.Mocking
{
    /// <summary>
    /// Both callbacks are set by the activity package and called by the designer. They stay null
    /// until a package assigns them.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.MockingCapabilitiesV1)]
    public interface IMockActivityService
    {
        /// <summary>
        /// Specify the method called when the designer needs the original and mock activities from the MockActivity
        /// </summary>
        Func<Activity, Dictionary<string, Activity>> OnGetMockActivityInfo { get; set; }

        /// <summary>
        /// Specify the method called when the designer needs to perform the surround with mock action.
        /// </summary>
        Action<ModelItem, Activity> OnSurroundWithMock { get; set; }

        /// <summary>
        /// Specifies the mock activity type.
        /// The service makes available all activity properties and their values so that any mock operation will return the same values for properties such as OutArguments, OutVariables etc.
        /// </summary>
        [FeatureRequirement(FeaturesSupport.MockingCapabilitiesV2)]
        Type MockActivityType { get; set; }
    }
}
