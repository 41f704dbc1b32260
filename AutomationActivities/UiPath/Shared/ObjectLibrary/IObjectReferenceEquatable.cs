namespace UiPath.Shared.ObjectLibrary
{
    /// <summary>
    /// An object that can tell whether one read from the library stands for the same thing, so that
    /// a search only reuses an entry that matches it.
    /// </summary>
    internal interface IObjectReferenceEquatable : IObjectReference
    {
        bool Equals(IObjectReference other);
    }
}
