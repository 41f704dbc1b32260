/*
 * Answers sync-object queries for activities that expose a UI target, covering the main target
 * and, where present, the verify-execution target, a drag-and-drop destination and a mouse-scroll
 * searched element. IsSynchronizedAsync and SyncAsync each run three steps in sequence and AND
 * their results; optional parts that are absent count as true, while a missing main target counts
 * as false. Each sync builds a SyncObjectsProvider for one target and one property name, whose
 * callbacks hand the sync service a shallow copy of the target, write the linked target back under
 * that property with an updated display name, and record telemetry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Platform.SyncObjects;
using UiPath.Shared.ObjectLibrary;
using UiPath.Studio.Activities.Api;
using UiPath.UIAutomationNext.Activities.Services;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Services;
using UiPath.UIAutomationNext.Telemetry;

namespace UiPath.UIAutomationNext.Activities.SyncObjects
{
    public class SyncTargetBaseMetadataProvider : ISyncObjectsMetadataProvider
    {
        private readonly ISyncObjectsService _syncObjectsService;

        public SyncTargetBaseMetadataProvider() : this(RuntimeServiceResolver.Instance) { }

        private SyncTargetBaseMetadataProvider(IServiceResolver serviceResolver)
        {
            _syncObjectsService = serviceResolver.Get<ISyncObjectsService>();
        }

        public Task<int> GetPriorityAsync(object modelItem)
        {
            // A fixed priority of 3, against 0 from the application-card provider.
            return Task.FromResult(3);
        }

        public Task<bool> IsReadOnlyAsync(object modelItem)
        {
            return Task.FromResult(false);
        }

        public Task<bool> HasContentAsync(object modelItem)
        {
            // Object repository support is checked first, so an unsupported item reports no
            // content even if its target has library content.
            if (!_syncObjectsService.IsObjectRepositorySupported(modelItem))
            {
                return Task.FromResult(false);
            }

            var activity = _syncObjectsService.GetModelItemValue(modelItem);

            if (!(activity is ITargetBase activityWithTarget))
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(activityWithTarget.Target?.HasObjectLibraryContent() == true);
        }

        public async Task<bool> IsSynchronizedAsync(object modelItem)
        {
            var activity = _syncObjectsService.GetModelItemValue(modelItem);

            if (!(activity is ITargetBase targetBase))
            {
                return false;
            }

            // All three checks are awaited even when an earlier one is false, because the results
            // are combined only at the end.
            var targetSynced = await GetTargetSyncStatus(targetBase);
            var verifySynced = await GetVerificationSyncStatus(targetBase);
            var additionalSynced = await GetAdditionalSyncStatus(targetBase);
            return targetSynced && verifySynced && additionalSynced;
        }

        public async Task<bool> SyncAsync(object modelItem)
        {
            var activity = _syncObjectsService.GetModelItemValue(modelItem);

            if (!(activity is ITargetBase targetBase))
            {
                return false;
            }

            // As in IsSynchronizedAsync, a failed main-target sync does not stop the verification
            // and additional syncs from running.
            var targetSynced = await SyncTarget(targetBase, modelItem);
            var verificationSynced = await SyncVerification(targetBase, modelItem);
            var additionalSynced = await SyncAdditional(targetBase, modelItem);
            return targetSynced && verificationSynced && additionalSynced;
        }

        public void Dispose()
        {
        }

        private async Task<bool> GetTargetSyncStatus(ITargetBase targetBase)
        {
            // An activity without a main target is never reported as synchronized.
            return targetBase?.Target == null
                ? false
                : await GetSyncStatus(targetBase.Target);
        }

        private async Task<bool> GetVerificationSyncStatus(ITargetBase activity)
        {
            // Activities without verify options, or with verify options but no target, have
            // nothing to verify and pass this step.
            if (!(activity is IVerifyExecutionActivity verifyActivity) ||
                verifyActivity.VerifyOptions?.Target == null)
            {
                return true;
            }

            return await GetSyncStatus(verifyActivity.VerifyOptions.Target);
        }

        private async Task<bool> GetAdditionalSyncStatus(ITargetBase activity)
        {
            // Only drag-and-drop and mouse-scroll activities carry a second target; every other
            // type passes this step.
            if (activity is NDragAndDrop dnD)
            {
                return dnD.DestinationTarget == null
                    ? true
                    : await GetSyncStatus(dnD.DestinationTarget);
            }
            else if (activity is NMouseScroll scroll)
            {
                return scroll.SearchedElement?.Target == null
                    ? true
                    : await GetSyncStatus(scroll.SearchedElement.Target);
            }

            return true;
        }

        private async Task<bool> GetSyncStatus(TargetAnchorable target)
        {
            var result = await _syncObjectsService.IsLinkedByReference(GetObjects(target));
            // The first linked object's target must also compare equal to the activity's current
            // target; a link alone is not enough.
            return result.IsLinked &&
                result.Objects.First().GetTargetAnchorable().AreEqual(target, true, false);
        }

        private async Task<bool> SyncTarget(ITargetBase targetBase, object modelItem)
        {
            if (targetBase?.Target == null)
            {
                return false;
            }

            // The main target sits directly on the activity, so the activity's model item serves
            // as both scope parent and write destination.
            var provider = GetProvider(modelItem, modelItem, targetBase.Target, "Target");
            return await _syncObjectsService.Sync(provider);
        }

        private async Task<bool> SyncVerification(ITargetBase targetBase, object modelItem)
        {
            if (!(targetBase is IVerifyExecutionActivity verifyActivity) ||
                verifyActivity.VerifyOptions?.Target == null)
            {
                return true;
            }

            // The verify target is written through the VerifyOptions child model item; if that
            // child cannot be found the step fails even though a target exists.
            var verifyModelItem = _syncObjectsService.GetChildModelItem(modelItem, "VerifyOptions");

            if (verifyModelItem == null)
            {
                return false;
            }

            // The activity's model item stays the parent, so the scope reference comes from the
            // activity while the new target is written to the child.
            var provider = GetProvider(modelItem, verifyModelItem, verifyActivity.VerifyOptions.Target, "Target");
            return await _syncObjectsService.Sync(provider);
        }

        private async Task<bool> SyncAdditional(ITargetBase targetBase, object modelItem)
        {
            if (targetBase is NDragAndDrop dnD)
            {
                if (dnD.DestinationTarget == null)
                {
                    return true;
                }

                // The drop destination is a property of the activity itself, written under
                // "DestinationTarget".
                var dnDProvider = GetProvider(modelItem, modelItem, dnD.DestinationTarget, "DestinationTarget");
                return await _syncObjectsService.Sync(dnDProvider);
            }
            else if (targetBase is NMouseScroll scroll)
            {
                if (scroll.SearchedElement?.Target == null)
                {
                    return true;
                }

                // The searched element's target lives on a child model item, so as with verify
                // options a missing child fails the step.
                var searchedElementItemValue = _syncObjectsService.GetChildModelItem(modelItem, "SearchedElement");

                if (searchedElementItemValue == null)
                {
                    return false;
                }

                var searchedElementProvider = GetProvider(modelItem, searchedElementItemValue, scroll.SearchedElement.Target, "Target");
                return await _syncObjectsService.Sync(searchedElementProvider);
            }

            return true;
        }

        /// <summary>
        /// The `as` cast gives null for a target that is not an object reference, and the shallow
        /// copy keeps the sync service off the activity's own instance.
        /// </summary>
        private static IEnumerable<UiPath.Shared.ObjectLibrary.IObjectReference> GetObjects(ITargetAnchorable target)
        {
            return new ObjectRepositoryTargetData[]
            {
                ObjectRepositoryTargetData.FromTarget((target as UiPath.Shared.ObjectLibrary.IObjectReference)?.ShallowCopy())
            };
        }

        /// <summary>
        /// parentModelItem supplies only the scope reference, while modelItem receives the written
        /// value, display name and variables lookup, and propertyName selects which of its
        /// properties is updated.
        /// </summary>
        private SyncObjectsProvider GetProvider(
            object parentModelItem,
            object modelItem,
            ITargetAnchorable target,
            string propertyName)
        {
            async Task UpdateTargetAnchorableInTarget(IEnumerable<UiPath.Shared.ObjectLibrary.IObjectReference> objects)
            {
                var targetObject = objects.SingleOrDefaultSafe()?.GetTargetAnchorable();
                // A null targetObject makes this test false, just like an empty reference, so
                // nothing is written.
                if (!targetObject?.Reference.IsNullOrEmpty() == true)
                {
                    if (await _syncObjectsService.GetLibraryObject(targetObject.Reference) is {} libraryObject)
                    {
                        var targetDisplayName = _syncObjectsService.GetTargetDisplayName(modelItem, libraryObject.Name);

                        // A non-blank display name is forced on the target in quotes; for example
                        // "Submit" becomes 'Submit'.
                        if (!string.IsNullOrWhiteSpace(targetDisplayName))
                        {
                            targetObject.EnforceFriendlyName($"'{targetDisplayName}'");
                        }

                        // The display name is updated from the new target first, then the target
                        // itself is assigned under the same property name.
                        _syncObjectsService.UpdateDisplayName(modelItem, propertyName, targetObject);
                        _syncObjectsService.SetValue(modelItem, propertyName, targetObject);
                    }
                }
            }

            void SendTelemetry()
            {
                // A null target sends no telemetry event.
                if (target == null)
                {
                    return;
                }

                var addElementTelemetry = new AddElementToObjectRepositoryEvent
                {
                    FromObjectRepository = true,
                    IsEdit = false,
                    Guid = target.Guid,
                };

                _syncObjectsService.TrackEvent(addElementTelemetry);
            }

            // GetSearchCandidateAsync negates the extract-data check, so candidates that are
            // extract-data objects are rejected and all others are accepted.
            return new SyncObjectsProvider
            {
                GetLibraryObjectData = () => GetObjects(target),
                GetTargetAnchorable = () => target,
                GetSuggestedName = () => _syncObjectsService.GetSuggestedName(modelItem),
                PrepareLibraryObjectData = objects => _syncObjectsService.PrepareModernLibraryObjectData(objects, modelItem),
                GetParentReference = () => _syncObjectsService.GetScopeReference(parentModelItem),
                GetTaxonomyType = () => _syncObjectsService.GetTaxonomyType(target),
                GetVariablesProvider = () => _syncObjectsService.GetVariablesProvider(modelItem),
                SupportsLinkedTargetUpdate = () => true,
                SetObjectLibraryData = async objects => await UpdateTargetAnchorableInTarget(objects),
                GetSearchCandidateAsync = async (source, candidateRef , contentName, ct) => !await _syncObjectsService.IsExtractDataObjectAsync(source, candidateRef, contentName, ct),
                SendTelemetry = SendTelemetry
            };
        }
    }
}
