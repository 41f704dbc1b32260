/*
 * Data handed to an OnIndicate handler: the source, the object reference and the selection hook
 * name.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface ISelectionArgs
    {
        string SourceId { get; }

        string ObjectReference { get; }

        string SelectionName { get; }
    }
}
