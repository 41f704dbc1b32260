/*
 * Adapts a target preview view model to the object repository and indicate-target handler
 * contracts by forwarding each call to its object container view model. A missing container means
 * no target, a null reference or an already completed task. The constructor reads the sync and
 * attached-data services only when the container is a TargetPreviewObjectContainerViewModel, and
 * it listens for container property changes only when the sync control is visible. When the link
 * state changes, every enclosing application card is asked to refresh its sync objects control.
 */
using System.Activities.Presentation.Model;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils;
using System.Activities.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Services.Interfaces;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.ObjectRepository
{
    internal class TargetActivityObjectRepositoryIntegration : IObjectRepositoryHandler, IIndicateTargetHandler
    {
        private readonly BaseTargetPreviewViewModel _targetPreviewViewModel;
        private readonly FlatTargetWithAnchorsViewModel _flatTargetWithAnchorsViewModel;
        private readonly IAttachedDataService _attachedDataService;
        private readonly ISyncObjectsService _syncObjectsService;

        public TargetActivityObjectRepositoryIntegration(BaseTargetPreviewViewModel targetPreviewViewModel, FlatTargetWithAnchorsViewModel flatTargetWithAnchorsViewModel)
        {
            _targetPreviewViewModel = targetPreviewViewModel;
            _flatTargetWithAnchorsViewModel = flatTargetWithAnchorsViewModel;

            // reading services

            if (_targetPreviewViewModel.ObjectContainerViewModel is TargetPreviewObjectContainerViewModel targetViewModel)
            {
                // Both services stay null for any other container type, so the subscription below
                // is skipped.
                _syncObjectsService = targetViewModel.SyncObjectsService;
                _attachedDataService = targetViewModel.AttachedDataService;
            }

            // run only for new sync objects refresh everything button, else skip
            if (_syncObjectsService?.IsControlVisible() == true)
            {
                // Because of the null-conditional check above, the handler is only attached when
                // _syncObjectsService is non-null, which lets the handler dereference it directly.
                _targetPreviewViewModel.ObjectContainerViewModel.PropertyChanged += ObjectContainerViewModelOnPropertyChanged;
            }
        }

        public bool HasTarget()
        {
            return _targetPreviewViewModel.ObjectContainerViewModel?.HasContent() ?? false;
        }

        public Task IndicateTarget()
        {
            // With auto-add enabled, indicating a target becomes adding the current content to the
            // library instead of starting a manual indication.
            if (_targetPreviewViewModel.ObjectContainerViewModel?.IsAutoAddEnabled() == true)
            {
                return AddToLibrary();
            }

            return _flatTargetWithAnchorsViewModel.Indicate(IndicateMode.Default);
        }

        public Task AddToLibrary()
        {
            return _targetPreviewViewModel.ObjectContainerViewModel?.AddToLibraryAsync(true) ?? Task.CompletedTask;
        }

        public string GetObjectReference()
        {
            var objectContainerViewModel = _targetPreviewViewModel.ObjectContainerViewModel;

            if (objectContainerViewModel == null)
            {
                return null;
            }

            // Only the first reference is returned, and FirstOrDefault yields null when the
            // container reports no references.
            return objectContainerViewModel.GetReferences().FirstOrDefault();
        }

        public bool IsObjectCompatible(string objectType, IReadOnlyCollection<string> objectContent)
        {
            return _targetPreviewViewModel.ObjectContainerViewModel?.IsObjectCompatible(objectType, objectContent) ?? false;
        }

        public Task RefreshLibraryContent()
        {
            return _targetPreviewViewModel.ObjectContainerViewModel?.RefreshLibraryContent() ?? Task.CompletedTask;
        }

        /// <summary>
        /// Because this method is async void, callers cannot await the library load or observe its
        /// exceptions. Control returns to them at the first await.
        /// </summary>
        public async void SetObjectReference(string objectReference)
        {
            if (_targetPreviewViewModel.ObjectContainerViewModel == null)
            {
                return;
            }

            await _targetPreviewViewModel.ObjectContainerViewModel.LoadFromLibrary(objectReference, true);
        }

        public Task UnlinkFromLibrary()
        {
            return _targetPreviewViewModel.ObjectContainerViewModel?.ResetObjectLink() ?? Task.CompletedTask;
        }

        private void ObjectContainerViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(TargetPreviewObjectContainerViewModel.ObjectIsLinked))
            {
                return;
            }

            // Visibility is checked again at event time because it can change after the
            // constructor subscribed.
            if (!_syncObjectsService.IsControlVisible())
            {
                return;
            }

            if (_targetPreviewViewModel.ModelItem == null)
            {
                return;
            }

            // Collects every ancestor model item whose current value is an NApplicationCard.
            // ToList materializes the sequence before the refresh loop runs.
            var applicationCardModelItems =
                    _targetPreviewViewModel.ModelItem.GetParents(
                            mi => mi.GetCurrentValue() is NApplicationCard)
                        .ToList();

            foreach (var applicationCardModelItem in applicationCardModelItems)
            {
                // A card with no IApplicationCardViewModel attached under that key is skipped. If
                // the attached data service is null, the comparison with true fails and no card is
                // refreshed.
                if (_attachedDataService?.TryGetAttachedData<ModelItem, IApplicationCardViewModel>(applicationCardModelItem,
                        out IApplicationCardViewModel model, nameof(IApplicationCardViewModel)) == true)
                {
                    model.RefreshSyncObjectsControl();
                }
            }

        }

    }
}
