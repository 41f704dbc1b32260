/*
 * Data given to InvokeOnBeginDrag handlers: the dragged object's type and its content entries.
 */
using System.Collections.Generic;

using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary
{
    [FeatureRequirement(FeaturesSupport.ObjectRepositoryV1)]
    public interface IObjectDragArgs
    {
        string ObjectType { get; }

        IReadOnlyList<string> Content { get; }
    }
}
