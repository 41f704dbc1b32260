// Stand-in for System.Activities.ViewModels.Interfaces.IObjectRepositoryHandler of the design host:
// the service of a target widget through which the host links its target to the object repository.
namespace System.Activities.ViewModels.Interfaces;

public interface IObjectRepositoryHandler
{
    bool HasTarget();

    Task AddToLibrary();

    string GetObjectReference();

    bool IsObjectCompatible(string objectType, IReadOnlyCollection<string> objectContent);

    Task RefreshLibraryContent();

    void SetObjectReference(string objectReference);

    Task UnlinkFromLibrary();
}
