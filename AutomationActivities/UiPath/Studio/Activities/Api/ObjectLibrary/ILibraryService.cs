/*
 * Entry point to the object library, giving content registration, object operations and a flag for
 * design-time enforcement.
 */
using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface ILibraryService
    {
        IContentOperations Content { get; }

        IObjectOperations Objects { get; }
       
        bool DesignTimeEnforced { get; }
    }
}
