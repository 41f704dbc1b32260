using System;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    /// <summary>
    /// Each register method takes a setter that fills in the description object supplied by the
    /// host.
    /// </summary>
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IContentOperations
    {
        /// <summary>
        /// Registers the content access
        /// </summary>
        void RegisterContent(Action<IContentDescription> setter);

        /// <summary>
        /// Registers the object selection
        /// </summary>
        void RegisterObjectSelection(Action<IObjectSelectionDescription> setter);
    }
}
