/*
 * One object source as listed in ISourcesChangedArgs: its identifier, its URI and whether it
 * accepts writes.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectSource
    {
        string Id { get;  }

        string Uri { get;  }

        bool CanWrite { get; }
    }
}
