using System.Threading;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// One step's side of a sync with the object repository: the objects it holds, where they go in
/// the library and how the step takes back what the library gives.
/// </summary>
internal interface ISyncObjectsProvider
{
    IEnumerable<IObjectReference> GetLibraryObjectData();

    ITargetAnchorable GetTargetAnchorable();

    string GetSuggestedName();

    void PrepareLibraryObjectData(IReadOnlyCollection<IObjectReference> objects);

    string GetParentReference();

    string GetTaxonomyType();

    IVariablesProvider GetVariablesProvider();

    bool SupportsLinkedTargetUpdate();

    bool TargetIsScreen();

    void SetObjectLibraryData(IEnumerable<IObjectReference> objects);

    /// <summary>Whether a library object that the search found may be reused for the source.</summary>
    Task<bool> GetSearchCandidateAsync(IObjectReference source, string candidateRef, string contentName, CancellationToken ct);

    void SendTelemetry();
}
