namespace UiPath.Shared.ObjectLibrary;

/// <summary>
/// An object that may be linked to an entry of the object library: the entry's reference, and the
/// hash of the content that it was linked with.
/// </summary>
internal interface IObjectReference
{
    string Reference { get; set; }

    string ContentHash { get; set; }

    /// <summary>A copy of the object that shares its values, to send to the library.</summary>
    IObjectReference ShallowCopy();
}
