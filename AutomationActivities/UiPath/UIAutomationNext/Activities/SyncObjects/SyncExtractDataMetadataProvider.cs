/*
 * Serves sync-object metadata for an extract-data activity's model item, using one
 * ISyncObjectsService for every read and write of the item. The content, sync-status and sync
 * calls first read the item's value and return false unless it is an ITargetBase with a Target.
 * Sync status needs the target and the ExtractMetadata argument to be linked by reference and,
 * when the first linked object carries a next-link target, that target to equal the activity's
 * NextLink. Syncing hands the service a SyncObjectsProvider whose callbacks build that same object
 * list, put extract settings and the next link on it, and write library data back into the
 * activity's properties.
 */
using System;
using System.Activities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Platform.SyncObjects;
using UiPath.Shared.Activities;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Telemetry;

namespace UiPath.UIAutomationNext.Activities.SyncObjects;

public class SyncExtractDataMetadataProvider : ISyncObjectsMetadataProvider
{
    /// <summary>
    /// Resolved once in the constructor; every read and write of the model item goes through this
    /// service.
    /// </summary>
    private readonly ISyncObjectsService _syncObjectsService;

    /// <summary>
    /// Uses the runtime-wide resolver; the private overload takes the resolver that supplies the
    /// service.
    /// </summary>
    public SyncExtractDataMetadataProvider() : this(RuntimeServiceResolver.Instance)
    {
    }

    private SyncExtractDataMetadataProvider(IServiceResolver serviceResolver)
    {
        _syncObjectsService = serviceResolver.Get<ISyncObjectsService>();
    }

    /// <summary>
    /// A fixed priority of 3, whatever the model item.
    /// </summary>
    public Task<int> GetPriorityAsync(object modelItem)
    {
        return Task.FromResult(3);
    }

    /// <summary>
    /// Never read-only: the result is always false.
    /// </summary>
    public Task<bool> IsReadOnlyAsync(object modelItem)
    {
        return Task.FromResult(false);
    }

    /// <summary>
    /// False when the value is not an ITargetBase or its Target is null; otherwise whatever
    /// HasObjectLibraryContent reports.
    /// </summary>
    public Task<bool> HasContentAsync(object modelItem)
    {
        if (_syncObjectsService.GetModelItemValue(modelItem) is not ITargetBase target)
        {
            return Task.FromResult(false);
        }

        return Task.FromResult(target.Target?.HasObjectLibraryContent() ?? false);
    }

    public async Task<bool> IsSynchronizedAsync(object modelItem)
    {
        if (_syncObjectsService.GetModelItemValue(modelItem) is not ITargetBase target)
        {
            return false;
        }

        return await GetTargetSyncStatus(modelItem, target);
    }

    public async Task<bool> SyncAsync(object modelItem)
    {
        if (_syncObjectsService.GetModelItemValue(modelItem) is not ITargetBase target)
        {
            return false;
        }

        return await SyncTarget(target, modelItem);
    }

    public void Dispose()
    {
    }

    /// <summary>
    /// Both conditions must hold: the service must find the object list from GetObjects linked by
    /// reference, and GetNextLinkSyncStatus must accept the linked objects it returns.
    /// </summary>
    private async Task<bool> GetTargetSyncStatus(object modelItem, ITargetBase targetBase)
    {
        if (targetBase?.Target == null)
        {
            return false;
        }

        var referenceResult = await _syncObjectsService.IsLinkedByReference(GetObjects(modelItem, targetBase.Target));
        return referenceResult.IsLinked && GetNextLinkSyncStatus(targetBase, referenceResult.Objects);
    }

    /// <summary>
    /// Returns true whenever there is nothing to compare: no references, a first reference that is
    /// not IObjectRepositoryData, or no next-link target on it. Only the first reference is
    /// examined.
    /// </summary>
    private static bool GetNextLinkSyncStatus(ITargetBase targetBase, IEnumerable<IObjectReference> objectReferences)
    {
        var references = objectReferences.ToList();
        if (!references.Any())
        {
            return true;
        }

        if (references.FirstOrDefault() is not IObjectRepositoryData objectRepositoryData)
        {
            return true;
        }

        if (!objectRepositoryData.HasNextLinkTarget())
        {
            return true;
        }

        var nextLinkTarget = objectRepositoryData.GetNextLinkTarget();
        if (nextLinkTarget == null)
        {
            return true;
        }

        // For an ITargetBase that is not NExtractData the comparison is made against null.
        return nextLinkTarget.AreEqual((targetBase as NExtractData)?.NextLink);
    }

    private async Task<bool> SyncTarget(ITargetBase targetBase, object modelItem)
    {
        if (targetBase?.Target == null)
        {
            return false;
        }

        // The provider's callbacks close over modelItem and target, so they read the activity's
        // properties at the time the service invokes them.
        var provider = GetProvider(modelItem, targetBase.Target);
        return await _syncObjectsService.Sync(provider);
    }

    /// <summary>
    /// Order matters: index 0 holds repository data built from a shallow copy of the target (a null
    /// input when it is not an IObjectReference), index 1 the ExtractMetadata argument value;
    /// PrepareLibraryObjectData and SetObjectLibraryData read the objects by these positions.
    /// </summary>
    private IEnumerable<IObjectReference> GetObjects(object modelItem, ITargetAnchorable target)
    {
        return new IObjectReference[]{ObjectRepositoryTargetData.FromTarget((target as IObjectReference)?.ShallowCopy()),
            new ExtractMetadataObjectReference
            {
                Value = _syncObjectsService.GetInArgumentValue(modelItem, nameof(NExtractData.ExtractMetadata))
            }};
    }

    private SyncObjectsProvider GetProvider(object modelItem, ITargetAnchorable target)
    {
        return new SyncObjectsProvider
        {
            GetLibraryObjectData = () => GetObjects(modelItem, target),
            GetTargetAnchorable = () => target,
            GetSuggestedName = () => _syncObjectsService.GetSuggestedName(modelItem),
            PrepareLibraryObjectData = objects =>
            {
                // Only the first object, the target data, gets the activity's computed
                // ExtractDataSettings and NextLink before the modern preparation runs over the
                // whole list.
                if (objects.FirstOrDefault() is IObjectRepositoryData extractMetadataObjectRepository)
                {
                    extractMetadataObjectRepository.SetExtractSettings(_syncObjectsService.GetPropertyComputedValue(modelItem, nameof(NExtractData.ExtractDataSettings)) as InArgument<string>);
                    extractMetadataObjectRepository.SetNextLinkTarget(_syncObjectsService.GetPropertyComputedValue(modelItem, nameof(NExtractData.NextLink)) as TargetAnchorable);
                }
                _syncObjectsService.PrepareModernLibraryObjectData(objects, modelItem);
            },
            GetParentReference = () => _syncObjectsService.GetScopeReference(modelItem),
            GetTaxonomyType = () => _syncObjectsService.GetTaxonomyType(target),
            GetVariablesProvider = () => _syncObjectsService.GetVariablesProvider(modelItem),
            SupportsLinkedTargetUpdate = () => true,
            SetObjectLibraryData = async objects =>
            {
                // Nothing is written back unless the first object yields a target with a non-empty
                // reference that resolves to a library object.
                var firstObject = objects.FirstOrDefault();
                var targetData = firstObject?.GetTargetAnchorable();
                if (targetData == null || targetData.Reference.IsNullOrEmpty())
                {
                    return;
                }

                var libraryObject = await _syncObjectsService.GetLibraryObject(targetData.Reference);
                if (libraryObject == null)
                {
                    return;
                }

                // hasAnchor records whether the first object supplied a next link, so a next link
                // from the second object is used only as a fallback.
                var hasAnchor = false;
                if (firstObject is IObjectRepositoryData extractMetadataObjectRepository)
                {
                    // Library extract settings overwrite the activity's; an empty value clears the
                    // property.
                    var extractSettings = extractMetadataObjectRepository.GetExtractSettings().GetInArgumentValue();
                    UpdateExtractSettings(extractSettings, modelItem);
                    if (hasAnchor = extractMetadataObjectRepository.HasNextLinkTarget())
                    {
                        UpdateNextLink(extractMetadataObjectRepository.GetNextLinkTarget(), modelItem);
                    }
                }

                // A second object holding extract metadata updates ExtractMetadata; any other
                // second object that has a target anchorable becomes the NextLink, but only when
                // the first object gave none.
                var secondObject = objects.Skip(1).FirstOrDefault();
                if (secondObject is ExtractMetadataObjectReference extractMetadata)
                {
                    UpdateExtractMetadata(extractMetadata.Value, modelItem);
                }
                else if (!hasAnchor && secondObject.GetTargetAnchorable() is { } nextLink)
                {
                    UpdateNextLink(nextLink, modelItem);
                }

                // The Target is written last, named after the library object.
                UpdateTarget(targetData, _syncObjectsService.GetTargetDisplayName(modelItem, libraryObject.Name), modelItem);
            },
            SendTelemetry = () =>
            {
                // No telemetry is sent without a target.
                if (target == null)
                {
                    return;
                }

                var eventData = new AddElementToObjectRepositoryEvent
                {
                    FromObjectRepository = true,
                    IsEdit = false,
                    Guid = target.Guid
                };
                _syncObjectsService.TrackEvent(eventData);
            },
            GetSearchCandidateAsync = (source, candidateRef, contentName, ct) => _syncObjectsService.IsExtractDataObjectAsync(source, candidateRef, contentName, ct)
        };
    }

    /// <summary>
    /// The friendly name is quoted, e.g. a library name Submit becomes 'Submit'; with a null target
    /// or empty name it is left alone, yet the display name and value are still set.
    /// </summary>
    private void UpdateTarget(ITargetAnchorable target, string name, object modelItem)
    {
        if (target != null && !name.IsNullOrEmpty())
        {
            target.EnforceFriendlyName($"'{name}'");
        }
        _syncObjectsService.UpdateDisplayName(modelItem, nameof(NExtractData.Target), target);
        _syncObjectsService.SetValue(modelItem, nameof(NExtractData.Target), target);
    }

    /// <summary>
    /// When IsNullOrEmpty holds, the property is cleared rather than set to an empty argument.
    /// </summary>
    private void UpdateExtractMetadata(string extractMetadata, object modelItem)
    {
        if (extractMetadata.IsNullOrEmpty())
        {
            _syncObjectsService.ClearValue(modelItem, nameof(NExtractData.ExtractMetadata));
            return;
        }
        _syncObjectsService.SetInArgumentValue(modelItem, nameof(NExtractData.ExtractMetadata), extractMetadata);
    }

    /// <summary>
    /// Same rule as UpdateExtractMetadata, applied to ExtractDataSettings.
    /// </summary>
    private void UpdateExtractSettings(string extractSettings, object modelItem)
    {
        if (extractSettings.IsNullOrEmpty())
        {
            _syncObjectsService.ClearValue(modelItem, nameof(NExtractData.ExtractDataSettings));
            return;
        }
        _syncObjectsService.SetInArgumentValue(modelItem, nameof(NExtractData.ExtractDataSettings), extractSettings);
    }

    /// <summary>
    /// Assigns the target object itself to NextLink, with no display-name update, unlike
    /// UpdateTarget.
    /// </summary>
    private void UpdateNextLink(ITargetAnchorable target, object modelItem)
    {
        _syncObjectsService.SetValue(modelItem, nameof(NExtractData.NextLink), target);
    }
}
