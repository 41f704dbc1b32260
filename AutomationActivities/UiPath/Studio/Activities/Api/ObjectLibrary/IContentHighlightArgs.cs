/*
 * Read-only data handed to an OnHighlight handler, naming the source, the object reference and the
 * content to highlight.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IContentHighlightArgs
    {
        string SourceId { get; }

        string ObjectReference { get; }

        string ContentName { get; }
    }
}
