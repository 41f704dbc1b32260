using UiPath.Shared.ObjectLibrary;

namespace UiPath.UIAutomationNext.Models;

/// <summary>
/// The outcome of looking a step's objects up in the object repository by reference: the objects
/// as the library holds them, or none when they are not linked.
/// </summary>
internal class ObjectRepositorySearchResult
{
    public static ObjectRepositorySearchResult Default { get; } = new(null);

    public ObjectRepositorySearchResult(IReadOnlyList<IObjectReference> objects)
    {
        Objects = objects;
    }

    public IReadOnlyList<IObjectReference> Objects { get; }

    public bool IsLinked => Objects != null;
}
