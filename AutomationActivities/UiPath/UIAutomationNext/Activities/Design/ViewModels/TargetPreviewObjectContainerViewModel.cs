/*
 * Links a target preview to the object library: it supplies the preview's current target as the
 * object to store, applies dropped or chosen library objects back to the preview, and files new
 * library elements under a parent. Reading goes through GetObjectLibraryData, which wraps a
 * ShallowCopy of the target; writing goes through SetObjectLibraryData, which checks the target
 * against the activity, sets its friendly name and updates the preview on the UI thread.
 * AddToLibraryAsync first asks the preview to indicate a target when it has none or a mode was
 * requested. CreateLibraryObject looks for a parent under the application card scope, then a found
 * or created screen, and otherwise falls back to the base implementation.
 */
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Platform.ObjectLibrary;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.ObjectLibrary.ViewModels.DragDrop;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.Shared.Activities.Services.Interfaces;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    // Do not add target specific code to this class, as it will be used in InputDialog too.
    internal class TargetPreviewObjectContainerViewModel : LibraryObjectContainerViewModel
    {
        /// <summary>
        /// objectData is passed to the base class and also kept for the compatibility check in
        /// IsObjectCompatible.
        /// </summary>
        public TargetPreviewObjectContainerViewModel(BaseTargetPreviewViewModel targetPreviewViewModel,
            IDispatcherService dispatcherService,
            IObjectRepositoryService objectRepositoryService,
            IAttachedDataService attachedDataService,
            ITargetingMethodsService targetingMethodsService,
            IWindowService windowService,
            ISyncObjectsService syncObjectsService,
            SupportedObjectData objectData)
            : base(objectData)
        {
            _targetPreviewViewModel = targetPreviewViewModel;
            _dispatcherService = dispatcherService;
            _objectRepositoryService = objectRepositoryService;
            _attachedDataService = attachedDataService;
            _syncObjectsService = syncObjectsService;
            _targetingMethodsService = targetingMethodsService;
            _supportedObjectData = objectData;
            _windowService = windowService;
        }

        public override bool IsObjectCompatible(string objectType, IEnumerable<string> objectContent)
        {
            // Every object is refused when IsSupported() is false or no type is given; otherwise
            // the supported-object data decides from the type and content.
            if (!IsSupported() || objectType == null)
            {
                return false;
            }
            return _supportedObjectData.IsObjectCompatible(objectType, objectContent);
        }

        protected override void OnObjectIsLinkedChanged(bool value)
        {
            base.OnObjectIsLinkedChanged(value);

            // A change of link state resets the menu items, but only when the preview is a
            // TargetPreviewViewModel; other BaseTargetPreviewViewModel types are left alone.
            if (_targetPreviewViewModel is TargetPreviewViewModel createViewModel)
            {
                createViewModel.ResetMenuItems();
            }
        }

        public override string IconPackage => ObjectBrowserEditors.EditorConstants.IconPackage;

        protected override UiPath.Shared.ObjectLibrary.Services.IUiNodeProvider GetUiNodeProvider() => null;

        public ISyncObjectsService SyncObjectsService => _syncObjectsService;

        public IAttachedDataService AttachedDataService => _attachedDataService;

        protected override bool CanAddVariablesToContext => true;

        public override IEnumerable<IObjectReference> GetObjectLibraryData()
        {
            // A ShallowCopy of the target is wrapped rather than the preview's own instance; with
            // no target an empty TargetAnchorable is used, so exactly one item is always yielded.
            var target = (_targetPreviewViewModel.Target as IObjectReference)?.ShallowCopy()
                ?? new TargetAnchorable();
            yield return ObjectRepositoryTargetData.FromTarget(target);
        }

        public override Task SetObjectLibraryData(IEnumerable<IObjectReference> objects, bool isDrop)
        {
            // Single() throws unless exactly one object is passed, matching the single item
            // GetObjectLibraryData yields. Only on a drop are the object's missing variables added
            // through the preview's variables provider before the target is applied.
            var objectReference = objects.Single();
            if (isDrop)
            {
                _targetPreviewViewModel.ObjectRepositoryDropService.AddMissingVariables(objectReference, _targetPreviewViewModel.GetVariablesProvider());
            }

            return SetObjectLibraryDataInternalAsync(objectReference);
        }

        /// <summary>
        /// Content exists only when the preview target is a TargetAnchorable with object library
        /// content; any other target type, or no target, counts as empty.
        /// </summary>
        public override bool HasContent() => (_targetPreviewViewModel.Target as TargetAnchorable)?.HasObjectLibraryContent() == true;

        /// <summary>
        /// Stores the requested mode for the length of the overridden call, which reads it to force
        /// an indicate step; finally clears it even when indicating or adding throws, so later
        /// calls take the no-mode path.
        /// </summary>
        public async Task AddToLibraryAsync(IndicateMode indicateMode)
        {
            try
            {
                _indicateMode = indicateMode;
                await AddToLibraryAsync();
            }
            finally
            {
                _indicateMode = null;
            }
        }

        public override async Task<bool> AddToLibraryAsync(bool searchAndReuseExisting = true)
        {
            // Indicating is forced when a mode was set through the overload above or when there is
            // no target content yet, and reuse of an existing library object is then turned off.
            // With no mode, GetValueOrDefault passes the enum's default value.
            if (_indicateMode != null || !HasContent())
            {
                searchAndReuseExisting = false;
                var indicateResult = await _targetPreviewViewModel.IndicateAsync(_indicateMode.GetValueOrDefault());
                // Stops without adding when indicating left no content, was cancelled, or reused
                // an existing repository object.
                if (!HasContent()
                    || indicateResult == IndicateResult.ObjectRepoReused
                    || indicateResult == IndicateResult.Canceled)
                {
                    return false;
                }
            }

            // Telemetry is sent only after a successful add.
            var success = await AddToLibraryInternalAsync(searchAndReuseExisting);
            if (success)
            {
                _targetPreviewViewModel.SendObjectRepositoryTelemetry();
            }

            return success;
        }

        protected override string GetParentReference()
        {
            // A parent reference exists only when the current scope's activity is an
            // NApplicationCard; its TargetApp reference is returned and may itself be null.
            if (_targetPreviewViewModel?.CurrentScope?.ScopeModelItem?.GetCurrentValue() is not NApplicationCard applicationCardActivity)
            {
                return null;
            }

            return applicationCardActivity.TargetApp?.Reference;
        }

        public override string GetSuggestedName()
        {
            // A display name from the model item wins; otherwise the base class supplies the
            // suggestion.
            var defaultName = _targetPreviewViewModel.ModelItem.TryGetTargetDisplayName();
            if (!defaultName.IsNullOrEmpty())
            {
                return defaultName;
            }
            return base.GetSuggestedName();
        }

        private async Task SetObjectLibraryDataInternalAsync(IObjectReference objectReference)
        {
            var newTarget = objectReference.GetTargetAnchorable();
            // A target that is not valid for this activity's selection type is rejected with an
            // error naming the activity, and the preview keeps its current target.
            if (!_targetingMethodsService.IsTargetValidForActivity(newTarget, GetSelectionActivityType()))
            {
                await _windowService.ShowErrorAsync(string.Format(Resources.IncompatibleTargetDropObject, GetActivityDisplayName()));
                return;
            }

            //ensure friendly name
            if (!string.IsNullOrWhiteSpace(newTarget?.Reference))
            {
                // The library object's name is looked up by reference, then replaced by the model
                // item's display name when one exists; the result is set in single quotes, so
                // Submit becomes 'Submit'. A blank name leaves the friendly name unchanged.
                var name = (await ObjectLibrary.GetObject(newTarget.Reference, default))?.Name;
                var displayName = ModelItem.TryGetTargetDisplayName(name);
                if (!displayName.IsNullOrEmpty())
                {
                    name = displayName;
                }

                if (!string.IsNullOrWhiteSpace(name))
                {
                    newTarget.EnforceFriendlyName($"'{name}'");
                }
            }

            // set target on UI thread
            await _dispatcherService.InvokeAsync(() =>
            {
                _targetPreviewViewModel.UpdateTarget(newTarget);
            });
        }

        protected override string GetTaxonomyType()
        {
            // The taxonomy string "None" is mapped to null, so no taxonomy type is passed on in
            // that case.
            var result = _targetPreviewViewModel.Target.GetTaxonomyType();
            return result != "None" ? result : null;
        }

        public override void PrepareObjectLibraryDataForSave(IReadOnlyCollection<IObjectReference> toSave)
        {
            base.PrepareObjectLibraryDataForSave(toSave);

            // After the base preparation, each ObjectRepositoryData item is prepared against this
            // preview; other items are left as the base class made them.
            toSave.OfType<ObjectRepositoryData>().ForEach(td => PrepareTargetDataForSave(td, _targetPreviewViewModel));
        }

        protected override async Task<LibraryObject> CreateLibraryObject(string objectName, string taxonomyType, List<IObjectReference> objects, CancellationToken ct)
        {
            LibraryObject libObj = null;
            // A parent reference from the application card is kept only if the library resolves it
            // to an object; if the lookup returns null, the reference becomes null.
            var parentReference = GetParentReference();
            if (parentReference != null && !string.IsNullOrWhiteSpace(parentReference))
            {
                var parent = await ObjectLibrary.GetObject(parentReference, ct);
                parentReference = parent?.Reference;
            }

            ModelItem scopeModelItem;
            if (parentReference == null)//application card may not exist if there is no application card
            {
                scopeModelItem = _targetPreviewViewModel?.CurrentScope?.ScopeModelItem;
                // When the scope's view implements IActivityDesigner2 and its TargetApp has
                // library content, that designer adds the scope to the library and the parent
                // reference is read again.
                if (scopeModelItem?.View is IActivityDesigner2 activityDesignerVM
                    && scopeModelItem != null
                    && scopeModelItem.GetValue<TargetApp>("TargetApp")?.HasObjectLibraryContent() == true
                )
                {
                    await activityDesignerVM.AddToLibrary();
                    parentReference = GetParentReference();
                }
                else
                {
                    //scope does not have content yet, try to add
                    var scopeViewModel = GetScopeViewModel();
                    // Otherwise the scope's view model is fetched from attached data and, if its
                    // container has content, added to the library before the parent reference is
                    // read again.
                    if (scopeViewModel != null && scopeViewModel.LibraryObjectContainerViewModel.HasContent())
                    {
                        await scopeViewModel.LibraryObjectContainerViewModel.AddToLibraryAsync();
                        parentReference = GetParentReference();
                    }
                }
            }

            //still no parent
            if (parentReference == null || ObjectLibrary.IsReadOnly(parentReference))
            {
                // A parent that is still missing, or is read-only, is replaced by a screen that
                // the repository service finds or creates for the target.
                parentReference = await _objectRepositoryService.FindOrCreateScreenAsync(_targetPreviewViewModel?.Target, _targetPreviewViewModel.GetVariablesProvider(), 1d, ct);
            }

            try
            {
                if (parentReference != null)
                {
                    // Any exception from creation leaves libObj null, so the base class creates
                    // the object instead.
                    libObj = await ObjectLibrary.CreateRawObject("Element", taxonomyType, objectName, parentReference, objects, ct);
                }
            }
            catch
            {
                //if access is denied to the parent folder, the library object creation should fallback
            }

            if (libObj != null)
            {
                // Only an object created here under a parent is focused in the library; the
                // base-class fallback result is returned without focusing.
                ObjectLibrary.FocusObject(libObj.Reference);
            }

            return libObj ?? await base.CreateLibraryObject(objectName, taxonomyType, objects, ct);
        }

        public static void PrepareTargetDataForSave(ObjectRepositoryData data, BaseTargetPreviewViewModel targetPreviewViewModel)
        {
            // Used variables are refreshed from the preview's variables provider for every item;
            // the target-specific steps below apply only to target data.
            data.UpdateUsedVariables(targetPreviewViewModel.GetVariablesProvider());

            if (data is ObjectRepositoryTargetData targetData)
            {
                // The stored TargetAnchorable is reset and the activity type recorded; design data
                // from the preview replaces the stored value only when it is non-empty, so an
                // empty result keeps the existing data.
                targetData.TargetAnchorable?.Reset();
                targetData.SetActivityType(targetPreviewViewModel.GetActivityType());
                var designData = targetPreviewViewModel.GetObjectRepositoryDesignData(targetData.DesignData);
                if (!designData.IsNullOrEmpty())
                {
                    targetData.DesignData = designData;
                }
            }
        }

        private IApplicationCardViewModel GetScopeViewModel()
        {
            var scopeModelItem = _targetPreviewViewModel?.CurrentScope?.ScopeModelItem;
            // Returns null when the attached-data service is missing or holds no
            // IApplicationCardViewModel for the scope model item under that key.
            return _attachedDataService?.TryGetAttachedData<ModelItem, IApplicationCardViewModel>(scopeModelItem, out var viewModel, nameof(IApplicationCardViewModel)) is true ? viewModel : null;
        }

        private ITargetBase GetTargetBaseActivity()
        {
            return ModelItem?.GetActivity() as ITargetBase;
        }

        private string GetActivityDisplayName()
        {
            // The generic Activity resource text is used when the model item's activity is not an
            // ITargetBase Activity.
            return GetTargetBaseActivity() is System.Activities.Activity activity ? activity.GetDisplayName() : Resources.Activity;
        }

        private SelectionActivityType GetSelectionActivityType()
        {
            // SelectionActivityType.None is used when there is no such activity.
            return GetTargetBaseActivity() is System.Activities.Activity activity ? activity.GetType().ToSelectionActivityType() : SelectionActivityType.None;
        }

        protected override void EnsureVariablesInContext(LibraryObject libraryObject, IObjectReference objectReference)
        {
            // With no variables provider on the model item, nothing is ensured and the call simply
            // returns.
            var variablesProvider = ModelItem?.GetVariablesProvider();
            if (variablesProvider == null)
            {
                return;
            }
            objectReference.EnsureVariablesInContext(variablesProvider);
        }

        private readonly BaseTargetPreviewViewModel _targetPreviewViewModel;
        private readonly IDispatcherService _dispatcherService;
        private readonly IObjectRepositoryService _objectRepositoryService;
        private readonly IAttachedDataService _attachedDataService;
        private readonly ISyncObjectsService _syncObjectsService;
        private readonly ITargetingMethodsService _targetingMethodsService;
        private readonly IWindowService _windowService;
        private readonly SupportedObjectData _supportedObjectData;
        /// <summary>
        /// Non-null only while AddToLibraryAsync(IndicateMode) is running.
        /// </summary>
        private IndicateMode? _indicateMode;
    }
}
