using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Services.Interfaces;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using Resources = UiPath.UIAutomationNext.Activities.Design.Properties.Resources;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels
{
    /// <summary>
    /// The target preview of the target preview control: the options menu of the target (indicate,
    /// edit, indicate in another scope, remove the informative screenshot, the items registered by
    /// the designer), its key shortcuts and the object library container it shows.
    /// </summary>
    internal class TargetPreviewViewModel : BaseTargetPreviewViewModel, ITargetPreviewViewModel
    {
        private readonly IServiceResolver _resolver;
        private readonly List<IContextMenuItemViewModel> _registeredMenuItems = new List<IContextMenuItemViewModel>();
        private string _indicateButtonText = Resources.TargetMenuIndicateNoShortcut;
        private string _inputElementPropertyName;
        private bool _isTargetRequired = true;
        private SelectionActivityType _selectionActivityType;
        private bool _isObjectIsLinkedIconVisible = true;

        public TargetPreviewViewModel()
            : this(ServiceResolver.Instance)
        {
        }

        public TargetPreviewViewModel(IServiceResolver resolver)
            : base(resolver)
        {
            _resolver = resolver;
            ObjectRepositoryDropService = resolver.Get<IObjectRepositoryDropService>();
            IndicateCommand = new Command(() => IndicateAsync(IndicateMode.Default));
            EditCommand = new Command(() => IndicateAsync(IndicateMode.Edit), () => HasTarget);
            ShowInformativeScreenshotCommand = new Command(ShowInformativeScreenshot, CanExecuteShowInformativeScreenshot);
            RemoveInformativeScreenshotCommand = new Command(RemoveInformativeScreenshot, HasInformativeScreenshot);
            RemoveVerificationCommand = new Command(RemoveVerification);
        }

        public ObservableCollection<IContextMenuItemViewModel> MenuItems { get; } = new ObservableCollection<IContextMenuItemViewModel>();

        public ICommand IndicateCommand { get; }

        public ICommand EditCommand { get; }

        public ICommand ShowInformativeScreenshotCommand { get; }

        public ICommand RemoveInformativeScreenshotCommand { get; }

        public ICommand RemoveVerificationCommand { get; }

        public string IndicateButtonText
        {
            get => _indicateButtonText;
            set => SetIfChanged(value, ref _indicateButtonText);
        }

        public string InputElementPropertyName
        {
            get => _inputElementPropertyName;
            set => SetIfChanged(value, ref _inputElementPropertyName);
        }

        public bool IsTargetRequired
        {
            get => _isTargetRequired;
            set => SetIfChanged(value, ref _isTargetRequired);
        }

        /// <summary>
        /// The activity type the control was given; when it is None, the type comes from the model
        /// item.
        /// </summary>
        public SelectionActivityType SelectionActivityType
        {
            get => _selectionActivityType;
            set => SetIfChanged(value, ref _selectionActivityType);
        }

        public bool IsObjectIsLinkedIconVisible
        {
            get => _isObjectIsLinkedIconVisible;
            private set => SetIfChanged(value, ref _isObjectIsLinkedIconVisible);
        }

        /// <summary>
        /// The container the control shows; without one given, a target container is made for this
        /// preview.
        /// </summary>
        public LibraryObjectContainerViewModel LibraryObjectContainerViewModel => ObjectContainerViewModel ??= CreateObjectContainerViewModel();

        protected virtual bool DisableMenuItemsShortcuts => false;

        public override SelectionActivityType GetActivityType()
        {
            return _selectionActivityType != SelectionActivityType.None ? _selectionActivityType : base.GetActivityType();
        }

        public void RegisterMenuItem(IContextMenuItemViewModel menuItem)
        {
            _registeredMenuItems.Add(menuItem);
            ResetMenuItems();
        }

        public void ResetMenuItems()
        {
            MenuItems.Clear();
            foreach (var menuItem in GetMenuItems())
            {
                MenuItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Indicates the target in the given scope, which becomes the target's scope.
        /// </summary>
        public Task<IndicateResult> IndicateInScope(IUIAutomationScopeDesignInfo scope)
        {
            ChangeScope(scope);
            return IndicateAsync(IndicateMode.Default);
        }

        /// <summary>
        /// Shortcuts of the menu: I indicates, E edits the target. True when the key was used.
        /// </summary>
        public bool ProcessKey(KeyEventArgs args)
        {
            if (DisableMenuItemsShortcuts)
            {
                return false;
            }

            var command = args.Key switch
            {
                Key.I => IndicateCommand,
                Key.E => EditCommand,
                _ => null,
            };

            if (command == null || !command.CanExecute(null))
            {
                return false;
            }

            command.Execute(null);
            return true;
        }

        protected virtual IEnumerable<IContextMenuItemViewModel> GetMenuItems()
        {
            yield return new ContextMenuItemViewModel(Resources.TargetMenuIndicateNoShortcut, IndicateCommand);

            if (HasTarget)
            {
                yield return new ContextMenuItemViewModel(Resources.TargetMenuEditNoShortcut, EditCommand);
            }

            foreach (var scope in Scopes.Where(s => s.ScopeGuid != CurrentScope?.ScopeGuid).ToList())
            {
                yield return new ContextMenuItemViewModel(Resources.TargetMenuIndicateIn2 + " " + scope.DisplayName, new Command(() => IndicateInScope(scope)));
            }

            if (HasInformativeScreenshot())
            {
                yield return new ContextMenuItemViewModel(Resources.TargetMenuRemoveInformativeScreenshot, RemoveInformativeScreenshotCommand);
            }

            foreach (var menuItem in _registeredMenuItems)
            {
                yield return menuItem;
            }
        }

        protected virtual bool CanExecuteShowInformativeScreenshot() => HasInformativeScreenshot();

        protected void SetObjectIsLinkedIconVisibility(bool isVisible)
        {
            IsObjectIsLinkedIconVisible = isVisible;
        }

        private bool HasInformativeScreenshot() => !string.IsNullOrEmpty(Target?.InformativeScreenshot);

        private void ShowInformativeScreenshot()
        {
            _resolver.Get<IImageViewerService>()?.ShowImage(Target?.InformativeScreenshot, false);
        }

        private void RemoveInformativeScreenshot()
        {
            (HasTarget ? ModelItem.Properties[TargetPropertyName]?.Value : null)?.SetValue(nameof(ITargetAnchorable.InformativeScreenshot), null);
            ResetMenuItems();
        }

        private LibraryObjectContainerViewModel CreateObjectContainerViewModel()
        {
            return new TargetPreviewObjectContainerViewModel(this,
                _resolver.Get<UiPath.Shared.Activities.Design.Contracts.IDispatcherService>(),
                _resolver.Get<IObjectRepositoryService>(),
                _resolver.Get<IAttachedDataService>(),
                _resolver.Get<ITargetingMethodsService>(),
                _resolver.Get<IWindowService>(),
                _resolver.Get<ISyncObjectsService>(),
                ObjectRepositoryActivityConfig.Default);
        }
    }
}
