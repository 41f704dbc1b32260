/*
 * Connects an extract-data activity's target to the object library, in both directions.
 * GetObjectLibraryData sends the target plus a second object, which is either the next-link target
 * or an extract-metadata reference. SetObjectLibraryData does the reverse inside one model edit:
 * it applies the target, next link, extract metadata and extract settings back onto the activity's
 * ModelItem through the dispatcher. The shared _processMode field decides which second object is
 * sent; AddToLibraryAsync and UpdateObjectLibraryData switch it to Serialize for their call and
 * restore Deserialize afterwards.
 */
using System;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using UiPath.Shared.Activities;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Services.Interfaces;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    using Shared = UiPath.Shared;

    internal class ExtractDataObjectContainerViewModel : TargetPreviewObjectContainerViewModel
    {
        private readonly IWindowService _windowService;
        private readonly IDispatcherService _dispatcherService;
        private readonly ExtractDataTargetViewModel _targetPreviewViewModel;
        /// <summary>
        /// Deserialize is the resting mode. Serialize is set only inside AddToLibraryAsync and
        /// UpdateObjectLibraryData, and each restores Deserialize in a finally block.
        /// </summary>
        private ExtractDataProcessMode _processMode = ExtractDataProcessMode.Deserialize;

        public ExtractDataObjectContainerViewModel(
            ExtractDataTargetViewModel targetPreviewViewModel,
            IWindowService windowService,
            IDispatcherService dispatcherService,
            IObjectRepositoryService objectRepositoryService,
            IAttachedDataService attachedDataService,
            ITargetingMethodsService targetingMethodsService,
            ISyncObjectsService syncObjectsService) : base(targetPreviewViewModel, dispatcherService, objectRepositoryService, attachedDataService, targetingMethodsService, windowService, syncObjectsService, ObjectRepositoryActivityConfig.ExtractData)
        {
            _targetPreviewViewModel = targetPreviewViewModel;
            _windowService = windowService;
            _dispatcherService = dispatcherService;
        }

        protected override void OnObjectIsLinkedChanged(bool value)
        {
            base.OnObjectIsLinkedChanged(value);
            // Runs after the base handling so the target view model resets its menu items once the
            // new link state is in place.
            _targetPreviewViewModel.ResetMenuItems();
        }

        public override IEnumerable<Shared.ObjectLibrary.IObjectReference> GetObjectLibraryData()
        {
            var targetData = _targetPreviewViewModel.Target as Shared.ObjectLibrary.IObjectReference;
            // With no current target, a new empty TargetAnchorable is sent instead; the object
            // sent always has its ContentHash cleared.
            var shallowCopiedTarget = targetData?.ShallowCopy() ?? new TargetAnchorable();
            shallowCopiedTarget.ContentHash = null;

            // A next link with a reference is sent as the second object only in Deserialize mode
            // and outside a drop. Otherwise the second object carries the extract metadata: null
            // in Deserialize mode, and the activity's ExtractMetadata in Serialize mode, as during
            // AddToLibraryAsync.
            if (_processMode == ExtractDataProcessMode.Deserialize && !IsDrop && _targetPreviewViewModel.NextLink?.Reference != null)
            {
                return new[]
                {
                    ObjectRepositoryTargetData.FromTarget(shallowCopiedTarget),
                    ObjectRepositoryTargetData.FromTarget((_targetPreviewViewModel.NextLink as Shared.ObjectLibrary.IObjectReference)?.ShallowCopy()),
                };
            }

            return new Shared.ObjectLibrary.IObjectReference[]
            {
                ObjectRepositoryTargetData.FromTarget(shallowCopiedTarget),
                new ExtractMetadataObjectReference { Value = _processMode == ExtractDataProcessMode.Deserialize ? null : _targetPreviewViewModel.ExtractMetadata }
            };
        }

        public override async Task SetObjectLibraryData(IEnumerable<Shared.ObjectLibrary.IObjectReference> objects, bool isDrop)
        {
            // All updates are made inside one edit scope. Complete is reached only if the awaited
            // update finishes without throwing.
            using (var scope = _targetPreviewViewModel.ModelItem.BeginEdit())
            {
                await SetObjectLibraryDataInternalAsync(objects, isDrop);
                scope.Complete();
            }
        }

        public override bool HasContent() => (_targetPreviewViewModel.Target as TargetAnchorable)?.HasObjectLibraryContent() ?? false;

        public override async Task<bool> AddToLibraryAsync(bool searchAndReuseExisting = true)
        {
            // With nothing to store, the user is sent to indicate first. The method gives up if
            // the target is still empty or if indication reused an existing repository object.
            if (!HasContent())
            {
                var indicateResult = await _targetPreviewViewModel.IndicateAsync();
                if (!HasContent() || indicateResult == IndicateResult.ObjectRepoReused)
                {
                    return false;
                }

                // A freshly indicated target is added as new rather than matched against existing
                // library objects.
                searchAndReuseExisting = false;
            }

            _processMode = ExtractDataProcessMode.Serialize;

            try
            {
                var result = await AddToLibraryInternalAsync(searchAndReuseExisting);
                if (result)
                {
                    // Telemetry is sent only when the add succeeded.
                    _targetPreviewViewModel.SendObjectRepositoryTelemetry();
                }
                
                return result;
            }
            finally
            {
                _processMode = ExtractDataProcessMode.Deserialize;
            }
        }
		
        public override void PrepareObjectLibraryDataForSave(IReadOnlyCollection<Shared.ObjectLibrary.IObjectReference> toSave)
        {
            base.PrepareObjectLibraryDataForSave(toSave);

            // Only the first item, when it is repository data, has the extract settings argument
            // and the next-link target embedded into it.
            if (toSave.FirstOrDefault() is IObjectRepositoryData metadata)
            {
                metadata.SetExtractSettings(ModelItem.Properties["ExtractDataSettings"].ComputedValue as System.Activities.InArgument<string>);
                metadata.SetNextLinkTarget(_targetPreviewViewModel.NextLink as TargetAnchorable);
            }

            // Every ObjectRepositoryData in the batch then gets the shared per-target preparation.
            toSave.OfType<ObjectRepositoryData>().ForEach(td => PrepareTargetDataForSave(td, _targetPreviewViewModel));
        }

        public override Task UpdateObjectLibraryData(string reference = null)
        {
            try
            {
                // The mode is Serialize while the base update is started, so any
                // GetObjectLibraryData call made during it includes the extract metadata.
                _processMode = ExtractDataProcessMode.Serialize;
                return base.UpdateObjectLibraryData(reference);
            }
            finally
            {
                _processMode = ExtractDataProcessMode.Deserialize;
            }
        }

        protected override void OnModelItemChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to the Target property reach the base handler; all other property
            // changes are ignored here.
            if (e.PropertyName != nameof(ExtractDataTargetViewModel.Target))
            {
                return;
            }

            base.OnModelItemChanged(sender, e);
        }

        /// <summary>
        /// The parent reference is the TargetApp reference of the enclosing NApplicationCard. It is
        /// null when the scope is missing or is not an application card.
        /// </summary>
        protected override string GetParentReference() => (_targetPreviewViewModel?.CurrentScope?.ScopeModelItem?.GetCurrentValue() as NApplicationCard)?.TargetApp?.Reference;

        private void UpdateTarget(ITargetAnchorable toSet, string objectName = null)
        {
            if (toSet is not null && !string.IsNullOrWhiteSpace(objectName))
            {
                // Wraps the library name in single quotes, so an object named Login becomes the
                // friendly name 'Login'. No name is forced when the target is null or the name is
                // blank.
                toSet.EnforceFriendlyName($"'{objectName}'");
            }
            _dispatcherService.Invoke(() =>
            {
                _targetPreviewViewModel.UpdateTarget(toSet);
            });
        }

        private void UpdateNextLink(ITargetAnchorable toSet)
        {
            _dispatcherService.Invoke(() =>
            {
                _targetPreviewViewModel.SetNextLink(toSet);
            });
        }

        private void UpdateExtractMetadata(string extractMetadata)
        {
            // A null or whitespace value clears the ExtractMetadata property; any other value is
            // stored as its InArgument.
            _dispatcherService.Invoke(() =>
                {
                    var activityModelItem = _targetPreviewViewModel.ModelItem;

                    if (string.IsNullOrWhiteSpace(extractMetadata))
                    {
                        activityModelItem.Properties["ExtractMetadata"]?.ClearValue();
                        return;
                    }

                    activityModelItem.SetInArgumentValue("ExtractMetadata", extractMetadata);
                });
        }

        private void UpdateExtractSettings(string extractSettings)
        {
            // Works like UpdateExtractMetadata but for ExtractDataSettings. A blank value clears
            // the property instead of storing an empty argument.
            _dispatcherService.Invoke(() =>
                {
                    var activityModelItem = _targetPreviewViewModel.ModelItem;

                    if (string.IsNullOrWhiteSpace(extractSettings))
                    {
                        activityModelItem.Properties["ExtractDataSettings"]?.ClearValue();
                        return;
                    }

                    activityModelItem.SetInArgumentValue("ExtractDataSettings", extractSettings);
                });
        }

        private async Task SetObjectLibraryDataInternalAsync(IEnumerable<Shared.ObjectLibrary.IObjectReference> objects, bool isDrop)
        {
            // The first object must be the target, so an empty sequence makes First throw. The
            // second object is optional and may be metadata or a next link.
            var targetObject = objects.First();
            var target = targetObject.GetTargetAnchorable();
            var secondObject = objects.Skip(1).FirstOrDefault();

            if (!HasAnyObjectReferenceChanges(target, secondObject))
            {
                return;
            }

            // A library object with no target clears the target, metadata, next link and settings
            // together.
            if (target is null)
            {
                UpdateTarget(null);
                UpdateExtractMetadata(null);
                UpdateNextLink(null);
                UpdateExtractSettings(null);
                return;
            }

            var hasNextLinkEmbedded = false;
            if (targetObject is IObjectRepositoryData objectRepositoryData)
            {
                var extractSettings = objectRepositoryData.GetExtractSettings().GetInArgumentValue();
                UpdateExtractSettings(extractSettings);

                // A next link embedded in the repository data takes priority. When one is present,
                // the second object and the library children are not used as the next link.
                hasNextLinkEmbedded = objectRepositoryData.HasNextLinkTarget();
                if (hasNextLinkEmbedded)
                {
                    UpdateNextLink(objectRepositoryData.GetNextLinkTarget());
                }
            }

            if (secondObject is ExtractMetadataObjectReference extractMetadataObject && extractMetadataObject.Reference != null)
            {
                // Metadata that has a reference but an empty value triggers a warning and stops
                // processing before the target is applied. The warning text names the For Each UI
                // Element activity when that is the view model.
                if (string.IsNullOrWhiteSpace(extractMetadataObject.Value))
                {
                    var message = UiPath_UIAutomationNext.IncompatileExtractTableDropObject;
                    if (_targetPreviewViewModel is ForEachUiElementViewModel)
                    {
                        message = string.Format(UiPath_UIAutomationNext.IncompatileForEachDropObject, UiPath_UIAutomationNext.ActivityNameForEachUiElement);
                    }

                    await _windowService.ShowWarningAsync(message);
                    return;
                }

                UpdateExtractMetadata(extractMetadataObject.Value);
            }
            else
            {
                if (!hasNextLinkEmbedded)
                {
                    var targetLink = secondObject.GetTargetAnchorable();
                    if (targetLink is not null)
                    {
                        UpdateNextLink(targetLink);
                    }
                }
            }

            string objectName = null;
            if (!string.IsNullOrWhiteSpace(target.Reference))
            {
                // The display name starts from the library object's name. TryGetTargetDisplayName
                // replaces it when it returns a non-empty value.
                objectName = (await ObjectLibrary.GetObject(target.Reference, default))?.Name;

                var newObjName = ModelItem.TryGetTargetDisplayName(objectName);
                if (!string.IsNullOrEmpty(newObjName))
                {
                    objectName = newObjName;
                }
            }

            UpdateTarget(target, objectName);

            // Outside a drop, or for a target with no reference, processing ends once the target
            // has been updated.
            if (!isDrop)
            {
                return;
            }

            if (string.IsNullOrEmpty(target.Reference))
            {
                return;
            }

            var objList = new List<Shared.ObjectLibrary.IObjectReference>() { targetObject };

            if (!hasNextLinkEmbedded)
            {
                // On a drop with no embedded next link, the next link is read from the library
                // object's single child. A null result clears the current next link.
                var nextLinkObj = await GetExtractDataNextLinkObject(target.Reference, objectName);
                UpdateNextLink(nextLinkObj?.GetTargetAnchorable());
                if (nextLinkObj is not null)
                {
                    objList.Add(nextLinkObj);
                }
            }

            // Missing variables are added for the target and any next link found. This step is
            // skipped when no drop service is present.
            _targetPreviewViewModel.ObjectRepositoryDropService?.AddMissingVariables(objList, _targetPreviewViewModel.GetVariablesProvider());
        }

        private bool HasAnyObjectReferenceChanges(ITargetAnchorable target, Shared.ObjectLibrary.IObjectReference secondObject)
        {
            // this will ignore ShallowCopied as the ContentHash is reset when shallow copying.
            if (target?.ContentHash != _targetPreviewViewModel.Target?.ContentHash)
            {
                // A differing target ContentHash always counts as a change. For example, a null
                // target compared against an existing target differs unless both hashes are null.
                return true;
            }

            if (secondObject is ExtractMetadataObjectReference metadata)
            {
                // Metadata is compared by string value with the activity's current
                // ExtractMetadata.
                return _targetPreviewViewModel.ExtractMetadata != metadata.Value;
            }
            
            var nextLink = secondObject.GetTargetAnchorable();
            if (nextLink is not null)
            {
                // A next-link second object counts as a change only when its ContentHash differs
                // from the current next link's. With neither kind of second object, an unchanged
                // target means nothing is applied.
                return nextLink.ContentHash != _targetPreviewViewModel.NextLink?.ContentHash;
            }

            return false;
        }

        private async Task<Shared.ObjectLibrary.IObjectReference> GetExtractDataNextLinkObject(string reference, string objectName)
        {
            var children = await ObjectLibrary.GetChildren(reference, default);
            // Zero children yields no next link. Two or more children show a warning that names
            // the object and also yield none; only exactly one child is converted into a
            // reference.
            if (children == null || !children.Any())
            {
                return null;
            }

            if (children.Skip(1).Any())
            {
                _windowService?.ShowWarning(string.Format(UiPath_UIAutomationNext.ExtractDataMultipleChildrenInOR, objectName));
                return null;
            }

            return await ObjectLibrary.FromLibraryObject(children.First(), ObjectRepositoryTargetData.SerializationInfo, default);
        }
    }
}
