/*
 * Payload for InvokeOnSourcesChanged handlers: the default source and the full list of object
 * sources.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{

    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface ISourcesChangedArgs
    {
        IObjectSource DefaultSource { get; }

        IReadOnlyList<IObjectSource> ObjectSources { get;  }
    }
}
