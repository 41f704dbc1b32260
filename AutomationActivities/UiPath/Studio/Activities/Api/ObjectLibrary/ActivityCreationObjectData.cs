using UiPath.Api.Attributes;

namespace UiPath.Studio.Activities.Api.ObjectLibrary;

/// <summary>
/// Dependencies information needed to create an activity in addition to its type data.
/// </summary>
[FeatureRequirement(Constants.ActivityFactoryV4)]
public sealed class ActivityCreationObjectData
{
    /// <summary>
    /// The id to be used for the actual scrape object that will go in the library.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// The reference to be used for the actual scrape object that will go in the library.
    /// </summary>
    public string Reference { get; set; }
}
