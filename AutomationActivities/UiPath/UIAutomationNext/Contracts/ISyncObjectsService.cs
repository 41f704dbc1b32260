using System.Activities;
using System.Threading;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities;
using UiPath.UIAutomationNext.Models;

namespace UiPath.UIAutomationNext.Contracts;

/// <summary>
/// What the activities' sync-objects metadata providers and the designers need to keep the targets
/// of a step in step with the object repository; the model items are passed as objects so that
/// the runtime code does not name the design host's types.
/// </summary>
internal interface ISyncObjectsService
{
    /// <summary>Takes the host's library service and its design API.</summary>
    void Initialize(object service, object api);

    bool IsControlVisible();

    Task<ObjectRepositorySearchResult> IsLinkedByReference(IEnumerable<IObjectReference> objects);

    Task<bool> Sync(ISyncObjectsProvider provider);

    bool IsObjectRepositorySupported(object modelItem);

    Activity GetModelItemValue(object modelItem);

    string RemoveApplicationCardPrefix(string value);

    string GetSuggestedName(object modelItem);

    string GetTaxonomyType(ITargetAnchorable target);

    string GetScopeReference(object modelItem);

    Task<bool> IsExtractDataObjectAsync(IObjectReference source, string candidateRef, string contentName, CancellationToken ct);

    object GetChildModelItem(object modelItem, string propertyName);

    string GetDomain(string url);

    void TrackEvent<T>(T ev) where T : new();

    Task<LibraryObject> GetLibraryObject(string reference);

    IVariablesProvider GetVariablesProvider(object modelItem);

    void SetValue(object modelItem, string propertyName, object value);

    void SetInArgumentValue(object modelItem, string propertyName, string value);

    void ClearValue(object modelItem, string propertyName);

    string GetInArgumentValue(object modelItem, string propertyName);

    object GetPropertyComputedValue(object modelItem, string propertyName);

    void UpdateDisplayName(object modelItem, string propertyName, ITargetAnchorable newTarget);

    string GetTargetDisplayName(object modelItem, string displayName);

    void PrepareLibraryObjectData(IReadOnlyCollection<IObjectReference> objects, object modelItem);

    void PrepareModernLibraryObjectData(IReadOnlyCollection<IObjectReference> objects, object modelItem);
}
