/*
 * Read-only identifiers for content computation: the object source, the object reference and the
 * content name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IContentComputeArgs
    {
        string SourceId { get; }

        string ObjectReference { get; }

        string ContentName { get; }
    }
}
