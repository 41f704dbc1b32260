/*
 * Read-only data handed to a content OnEdit handler, naming the source, the object reference and
 * the content.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IContentEditArgs
    {
        string SourceId { get; }

        string ObjectReference { get; }

        string ContentName { get; }
    }
}
