using System;
using System.Activities;
using System.Activities.Presentation.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.ObjectLibrary;
using UiPath.Shared.Recorder.Enums;
using UiPath.Shared.Recorder.Main;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Recorder;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Extensions;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Models;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Telemetry;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// The target of an activity as its designer shows it: read from and written to
    /// ModelItem[TargetPropertyName], with the application cards it can act in. Indicating opens the
    /// selection screen in the current scope's application; the portable platforms replace that
    /// step through StartSelectionAsync.
    /// </summary>
    internal class BaseTargetPreviewViewModel : BaseViewModel, IBaseTargetPreviewViewModel
    {
        private const string VerifyOptionsPropertyName = "VerifyOptions";
        private const string IsLoosePropertyName = "IsLoose";

        private readonly IServiceResolver _serviceResolver;
        private readonly IUIAutomationScopeProviderService _scopeProviderService;
        private ModelItem _modelItem;
        private string _targetPropertyName;
        private string _scopeIdentityKey;
        private IUIAutomationScopeDesignInfo _currentScope;
        private LibraryObjectContainerViewModel _objectContainerViewModel;
        private ITargetApp _designTimeApplicationOverride;

        public BaseTargetPreviewViewModel(IServiceResolver serviceResolver)
        {
            _serviceResolver = serviceResolver;
            _scopeProviderService = serviceResolver.Get<IUIAutomationScopeProviderService>();
            ArgumentStringViewService = serviceResolver.Get<IArgumentStringViewService>();
        }

        public event EventHandler<TargetIndicatedEventArgs> TargetIndicated;

        public ObservableCollection<IUIAutomationScopeDesignInfo> Scopes { get; } = new ObservableCollection<IUIAutomationScopeDesignInfo>();

        public IObjectRepositoryDropService ObjectRepositoryDropService { get; protected set; }

        protected IArgumentStringViewService ArgumentStringViewService { get; }

        /// <summary>
        /// The object library view of the target. A container set before the model item gets it
        /// when the model item is set, and one set after gets the current one.
        /// </summary>
        public LibraryObjectContainerViewModel ObjectContainerViewModel
        {
            get => _objectContainerViewModel;
            set
            {
                _objectContainerViewModel = value;
                if (value != null && _modelItem != null)
                {
                    value.ModelItem = _modelItem;
                }

                OnPropertyChanged();
            }
        }

        public ModelItem ModelItem
        {
            get => _modelItem;
            set
            {
                if (_modelItem == value)
                {
                    return;
                }

                if (_modelItem != null)
                {
                    _modelItem.PropertyChanged -= ModelItemPropertyChanged;
                }

                _modelItem = value;

                if (_modelItem != null)
                {
                    _modelItem.PropertyChanged += ModelItemPropertyChanged;
                }

                if (_objectContainerViewModel != null)
                {
                    _objectContainerViewModel.ModelItem = value;
                }

                OnPropertyChanged();
                OnModelItemUpdated();
            }
        }

        public string TargetPropertyName
        {
            get => _targetPropertyName;
            set
            {
                if (SetIfChanged(value, ref _targetPropertyName))
                {
                    OnTargetChanged();
                }
            }
        }

        /// <summary>
        /// The key of the scope identity on the target that this preview reads and saves; null is
        /// the target's default identity.
        /// </summary>
        public string ScopeIdentityKey
        {
            get => _scopeIdentityKey;
            set
            {
                if (SetIfChanged(value, ref _scopeIdentityKey))
                {
                    UpdateUIAutomationScopes();
                }
            }
        }

        /// <summary>
        /// Setting the target writes it into the model, as UpdateTarget does.
        /// </summary>
        public ITargetAnchorable Target
        {
            get => GetTargetProperty()?.ComputedValue as ITargetAnchorable;
            set => UpdateTarget(value);
        }

        public bool HasTarget => Target != null;

        public IUIAutomationScopeDesignInfo CurrentScope
        {
            get => _currentScope;
            set => SetCurrentScope(value);
        }

        public async Task<IndicateResult> IndicateAsync(IndicateMode mode = IndicateMode.Default)
        {
            // A target linked to the object repository is changed only once the user agrees to
            // unlink it.
            if (_objectContainerViewModel != null && await _objectContainerViewModel.HandleLinkedObjectAsync(true))
            {
                return IndicateResult.Canceled;
            }

            var isLoose = mode == IndicateMode.Loose && IsLooseIndicationAvailable();
            ITargetApp targetApp = null;
            if (!isLoose)
            {
                TryGetTargetApplication(out targetApp);
            }

            _lastIndicatedNode = null;
            if (!await StartSelectionAsync(mode, targetApp, Target, GetVariablesProvider()))
            {
                return IndicateResult.Canceled;
            }

            if (IsLooseIndicationAvailable())
            {
                UpdateLooseMode(isLoose);
            }

            if (_objectContainerViewModel == null)
            {
                return IndicateResult.Confirmed;
            }

            // The indicated element may already stand in the repository; the user is offered to
            // reuse it.
            return IndicateResult.FromObjectRepoReusedStatus(await _objectContainerViewModel.TryReuseObjectFromLibrary(_lastIndicatedNode));
        }

        public void ScopeInfoUpdated(IUIAutomationScopeDesignInfo info)
        {
            if (info == null)
            {
                return;
            }

            var index = Scopes.ToList().FindIndex(s => s.ScopeGuid == info.ScopeGuid);
            if (index >= 0)
            {
                Scopes[index] = info;
            }

            if (_currentScope?.ScopeGuid == info.ScopeGuid)
            {
                SetCurrentScope(info);
            }
        }

        public void SetCurrentScope(IUIAutomationScopeDesignInfo scope)
        {
            if (_currentScope != null)
            {
                _currentScope.IsSelected = false;
            }

            if (scope != null)
            {
                scope.IsSelected = true;
            }

            _currentScope = scope;
            OnPropertyChanged(nameof(CurrentScope));
        }

        /// <summary>
        /// Scopes are the application cards that hold the activity, closest first. The current
        /// scope is the one the target is attached to, else the closest.
        /// </summary>
        public void UpdateUIAutomationScopes()
        {
            var context = _modelItem == null ? null : _scopeProviderService?.GetDesignScopesContext(_modelItem, _scopeIdentityKey);

            Scopes.Clear();
            foreach (var scope in context?.Scopes ?? Enumerable.Empty<IUIAutomationScopeDesignInfo>())
            {
                Scopes.Add(scope);
            }

            SetCurrentScope(context?.AttachedScope ?? Scopes.FirstOrDefault());
        }

        /// <summary>
        /// The design-time override wins; otherwise the application of the current scope's card.
        /// </summary>
        public bool TryGetTargetApplication(out ITargetApp targetApp)
        {
            targetApp = _designTimeApplicationOverride ?? _currentScope?.ScopeModelItem?.GetAppCardITargetApp();
            return targetApp != null;
        }

        public void SetDesignTimeApplicationOverride(ITargetApp targetApp)
        {
            _designTimeApplicationOverride = targetApp;
        }

        public ITargetApp GetDesignTimeApplicationOverride() => _designTimeApplicationOverride;

        /// <summary>
        /// The object repository serves this target when its container has a library to work with.
        /// </summary>
        public bool IsORSupported() => _objectContainerViewModel?.IsSupported() == true;

        /// <summary>
        /// Valid inside an application card, for activities whose card is optional, and for a
        /// target indicated loose.
        /// </summary>
        public bool InsideValidScopeOrLoose()
        {
            return _currentScope != null
                || GetActivityOptions()?.IsAppCardOptional == true
                || (IsLooseIndicationAvailable() && IsLooseTarget(Target));
        }

        /// <summary>
        /// Moves the target to another scope: the scope becomes current and is saved on the target.
        /// </summary>
        public void ChangeScope(IUIAutomationScopeDesignInfo scope)
        {
            SetCurrentScope(scope);
            _modelItem?.SaveScope(scope, _scopeIdentityKey);
        }

        public IVariablesProvider GetVariablesProvider() => _modelItem?.GetVariablesProvider();

        public virtual SelectionActivityType GetActivityType()
        {
            return _modelItem?.ItemType?.ToSelectionActivityType() ?? SelectionActivityType.None;
        }

        /// <summary>
        /// What the designer keeps with a repository target; this preview adds nothing to it.
        /// </summary>
        public virtual ObjectRepositoryDesignData GetObjectRepositoryDesignData(ObjectRepositoryDesignData designData)
        {
            return designData;
        }

        /// <summary>
        /// Writes the target into the model as one change, and lets the display name follow it.
        /// </summary>
        public void UpdateTarget(ITargetAnchorable toSet)
        {
            var property = GetTargetProperty();
            if (property == null)
            {
                return;
            }

            var previousTarget = property.ComputedValue as ITargetAnchorable;
            using (var editScope = _modelItem.BeginEdit())
            {
                property.SetValue(toSet);
                UpdateDisplayName(previousTarget, toSet);
                editScope.Complete();
            }

            OnTargetChanged();
        }

        public void SendObjectRepositoryTelemetry()
        {
            if (Target is not TargetAnchorable target)
            {
                return;
            }

            _serviceResolver.Get<IUIATelemetryService>()?.TrackEvent(new AddElementToObjectRepositoryEvent
            {
                FromObjectRepository = false,
                IsEdit = false,
                Guid = target.Guid,
            });
        }

        /// <summary>
        /// Adds verification options to the activity, unless it has them already.
        /// </summary>
        public void AddVerification()
        {
            if (_modelItem?.GetValue<VerifyExecutionOptions>(VerifyOptionsPropertyName) == null)
            {
                _modelItem?.SetValue(VerifyOptionsPropertyName, new VerifyExecutionOptions());
            }
        }

        public void RemoveVerification()
        {
            RemoveVerificationInternal();
        }

        protected virtual void RemoveVerificationInternal()
        {
            _modelItem?.SetValue(VerifyOptionsPropertyName, null);
        }

        protected IServiceResolver GetServiceResolver() => _serviceResolver;

        protected virtual void OnModelItemUpdated()
        {
            UpdateUIAutomationScopes();
            OnTargetChanged();
        }

        protected virtual void ModelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == _targetPropertyName)
            {
                OnTargetChanged();
            }
        }

        /// <summary>
        /// Opens the selection screen, limited to the target application when there is one, and
        /// writes the indicated target into the model. False when nothing was indicated.
        /// </summary>
        protected virtual async Task<bool> StartSelectionAsync(IndicateMode mode, ITargetApp targetApp, ITargetAnchorable target, IVariablesProvider variablesProvider)
        {
            var provider = _serviceResolver.Get<IDriverDescriptorProvider>();
            var selectionService = _serviceResolver.Get<IUISelectionService>();
            if (provider == null || selectionService == null)
            {
                return false;
            }

            provider.ActivityType = GetActivityType();
            provider.VariablesProvider = variablesProvider;

            IApplicationDescriptorElement application = null;
            if (targetApp != null)
            {
                application = await provider.GetApplicationDescriptorAsync(targetApp, true, CancellationToken.None);
                if (application == null)
                {
                    _serviceResolver.Get<IWindowService>()?.ShowError(UiPath_UIAutomationNext.OpenApplicationError);
                    return false;
                }
            }

            // The pick may take anchors, and a point offset where the activity has one.
            var options = new SelectionOptions
            {
                SelectionMode = SelectionMode.Element,
                AutoClose = true,
                AutoShowEdit = mode == IndicateMode.Edit,
                EnableAddAnchor = true,
                EnableChangeAnchor = true,
                PointOptions =
                {
                    Enable = IsPointOffsetSupported(),
                    Point = target?.PointOffset?.ToPointData() ?? new PointData(),
                },
            };
            if (application != null)
            {
                options.Applications = new[] { application };
            }

            var result = await selectionService.StartSelectionAsync(provider, options);
            var element = result?.Elements?.FirstOrDefault(e => e.Type == ElementType.Target)?.Element as ITargetDescriptorElement;
            if (result.AsTargetAnchorable() is not { } indicated)
            {
                return false;
            }

            UpdateTarget(indicated);
            OnTargetIndicated(indicated, element);
            return true;
        }

        protected void OnTargetIndicated(ITargetAnchorable target, ITargetDescriptorElement targetDescriptorElement)
        {
            _lastIndicatedNode = targetDescriptorElement?.NodeX;
            TargetIndicated?.Invoke(this, new TargetIndicatedEventArgs(target, targetDescriptorElement));
        }

        protected virtual bool IsPointOffsetSupported() => GetActivityOptions()?.IsOffsetPointEnabled == true;

        /// <summary>
        /// A target linked to a repository object carries the object's unified selector.
        /// </summary>
        protected virtual bool HasUnifiedSelector(ITargetAnchorable target)
        {
            return !string.IsNullOrWhiteSpace((target as IObjectReference)?.Reference);
        }

        protected virtual bool IsLooseIndicationAvailable() => _modelItem?.GetCurrentValue() is ITargetLooseSupport;

        protected virtual bool IsLooseTarget(ITargetAnchorable target) => _modelItem?.GetCurrentValue() is ITargetLooseSupport { IsLoose: true };

        protected virtual void UpdateLooseMode(bool isLoose)
        {
            _modelItem?.SetValue(IsLoosePropertyName, isLoose);
        }

        protected virtual void UpdateDisplayName(ITargetAnchorable previousTarget, ITargetAnchorable newTarget)
        {
            UpdateDisplayName(_modelItem, previousTarget, newTarget);
        }

        /// <summary>
        /// The display name follows the new target only while the user has not changed it: while
        /// it is empty, the activity's default, or the name the previous target gave.
        /// </summary>
        protected void UpdateDisplayName(ModelItem modelItem, ITargetAnchorable previousTarget, ITargetAnchorable newTarget)
        {
            if (newTarget == null || modelItem?.GetCurrentValue() is not Activity activity)
            {
                return;
            }

            var displayName = modelItem.GetDisplayName();
            if (string.IsNullOrWhiteSpace(displayName)
                || displayName == activity.GetDisplayName()
                || displayName == modelItem.GetDisplayName(previousTarget))
            {
                modelItem.UpdateDisplayName(newTarget);
            }
        }

        protected string GetDisplayName(ModelItem modelItem, ITargetAnchorable target)
        {
            return modelItem == null ? null : target.GetDisplayName(GetActivityType());
        }

        /// <summary>
        /// True when the item is the verification of a Type Into activity.
        /// </summary>
        protected bool IsTypeInto(ModelItem modelItem) => modelItem?.Parent?.GetCurrentValue() is NTypeInto;

        protected override void OnDispose()
        {
            if (_modelItem != null)
            {
                _modelItem.PropertyChanged -= ModelItemPropertyChanged;
            }

            base.OnDispose();
        }

        private IUiNodeX _lastIndicatedNode;

        private IActivityOptions GetActivityOptions() => _modelItem?.ItemType?.GetActivityOptions();

        private ModelProperty GetTargetProperty()
        {
            return string.IsNullOrEmpty(_targetPropertyName) ? null : _modelItem?.Properties[_targetPropertyName];
        }

        private void OnTargetChanged()
        {
            OnPropertyChanged(nameof(Target));
            OnPropertyChanged(nameof(HasTarget));
        }
    }
}
