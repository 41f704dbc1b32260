/*
 * Base design-time view model for activities that act on one UI target. InitializeAsync resolves
 * services and builds a target preview view model. It wraps that preview in a
 * FlatTargetWithAnchorsViewModel bound to the selector, anchor, offset and timing properties
 * declared here, then creates the portable indicate helper. If the preview is not inside a valid
 * scope, it hides the properties and shows a message instead. Later scope changes arrive through
 * AttachedScopeInfoUpdated, which forwards them to the previews, refreshes the indicate button and
 * restores the indicate state. ConfigurePropertiesAsync sets widgets, data sources and
 * placeholders. Most members dereference objects that InitializeAsync creates, so they need it to
 * have run first.
 */
using System.Activities.DesignViewModels;
using System.Activities.Presentation.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Core;
using UiPath.Shared.ObjectLibrary;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Enums;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.DataSources;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.ObjectRepository;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Properties;
using UiPath.UIAutomationNext.Contracts;
using System;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using System.Activities.ViewModels;
using System.Activities.ViewModels.Interfaces;
using System.Diagnostics;
using UiPath.UIAutomationNext.Activities.Design.Models;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base
{
    /// <summary>
    /// Derived activity view models override the virtual hooks to change how the preview and flat
    /// target are built, or to expose several targets through GetTargetPreviewViewModels.
    /// </summary>
    internal abstract class TargetActivityViewModel : BaseActivityViewModel, IActivityScopeAwareDesigner
    {
        /// <summary>
        /// Resolved in InitializeAsync and handed to the tabs data source of
        /// AlternativeScopeSelection in ConfigurePropertiesAsync.
        /// </summary>
        private IBrowserTabsService _browserTabsService;

        /// <summary>
        /// Created by a factory from this view model late in InitializeAsync and stays null until
        /// then; OnIndicateTarget and UpdateScopeSelection call it without a null check.
        /// </summary>
        private IPortableIndicate _portableIndicate;
        /// <summary>
        /// Resolved in InitializeAsync and passed, together with the tabs service, to
        /// TabsDynamicDataSource.
        /// </summary>
        private IPlatformInfo _platformInfo;

        /// <summary>
        /// Re-evaluated on each enumeration, yielding the current scope of every preview that has
        /// one; with the default GetTargetPreviewViewModels this is at most one scope.
        /// </summary>
        public IEnumerable<IUIAutomationScopeDesignInfo> CurrentScopes => GetTargetPreviewViewModels().Where(control => control.CurrentScope is not null).Select(control => control.CurrentScope);

        /// <summary>
        /// Called when the attached scope changes: the previews get the new info first, then the
        /// indicate button is refreshed from info.Selector, then the scope selection is updated.
        /// The info argument is dereferenced, so it must not be null.
        /// </summary>
        public void AttachedScopeInfoUpdated(IUIAutomationScopeDesignInfo info)
        {
            foreach (var control in GetTargetPreviewViewModels())
                (control).ScopeInfoUpdated(info);

            // The null-conditional skips the button refresh when the flat target has not been
            // created yet.
            FlatTargetViewModel?.UpdateIndicateButton(info.Selector);

            // Dispatcher comes from the base view model and is passed on to the flat target's
            // scope selection update.
            UpdateScopeSelection(Dispatcher);
        }

        /// <summary>
        /// By default yields the single preview held by the flat target, or nothing when that
        /// preview is null. FlatTargetViewModel itself is not null-checked, so this must run after
        /// InitializeAsync creates it.
        /// </summary>
        protected virtual IEnumerable<IBaseTargetPreviewViewModel> GetTargetPreviewViewModels()
        {
            if (FlatTargetViewModel.TargetPreviewViewModel != null)
                yield return FlatTargetViewModel.TargetPreviewViewModel;
        }

        /// <summary>
        /// Marks the view model as scope dependent, so the designer treats its state as tied to the
        /// enclosing scope.
        /// </summary>
        protected override ViewModelOptions CreateOptions()
        {
            var options = new ViewModelOptions();
            options.IsScopeDependent = true;
            return options;
        }

        /// <summary>
        /// Pushes the current scope to the flat target's scope dropdown, then restores the indicate
        /// helper's state; both objects must already exist.
        /// </summary>
        internal void UpdateScopeSelection(IViewModelDispatcher dispatcher)
        {
            FlatTargetViewModel.UpdateApplicationScopeSelection(dispatcher);
            _portableIndicate.RestoreState();
        }

        /// <summary>
        /// Only forwards to the base constructor; services and child view models are set up later
        /// in InitializeAsync.
        /// </summary>
        protected TargetActivityViewModel(IDesignServices services, IPlatformInitializer platformInitializer) : base(services, platformInitializer)
        {
        }
        /// <summary>
        /// Set from CreatePreviewViewModel during InitializeAsync, before the flat target is built
        /// from it.
        /// </summary>
        internal IPortableTargetPreviewViewModel TargetPreviewViewModel { get; set; }
        protected IPortableComponentFactory ComponentFactory { get; private set; }
        protected IPortableObjectRepositoryFactory ObjectRepositoryFactory { get; private set; }
        /// <summary>
        /// Owns the binding between the design properties below and the target; created by
        /// CreateFlatTargetViewModel.
        /// </summary>
        protected internal FlatTargetWithAnchorsViewModel FlatTargetViewModel { get; set; }
        /// <summary>
        /// Set to true at the start of InitializeAsync and to false only when the preview is
        /// outside a valid scope.
        /// </summary>
        protected internal bool IsValidScope { get; set; }

        /// <summary>
        /// Hidden multiline text block whose text is set in ConfigurePropertiesAsync; it shares row
        /// 0 with SelectScope.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 0, ColumnIdx = 0), NotMappedProperty]
        public DesignProperty<string> AlternativeScopeSelectionDescription { get; set; }

        /// <summary>
        /// Hidden autocomplete of browser tabs; its entries come from the dynamic data source
        /// registered in ConfigurePropertiesAsync.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.IndicateInBrowserTab)), LocalizedDescription(nameof(Resources.IndicateInBrowserTabDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, Placeholder = nameof(Resources.PlaceholderWorkInTab), RowIdx = 1, ColumnIdx = 0), WidgetType("AutoComplete"), NotMappedProperty]
        public DesignProperty<BrowserTabInfo> AlternativeScopeSelection { get; set; }

        /// <summary>
        /// Hidden action button placed under the tab selection, in row 2.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.Cancel))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 2, ColumnIdx = 0), WidgetType("ActionButton"), NotMappedProperty]
        public DesignProperty<BrowserTabInfo> AlternativeScopeSelectionCancel { get; set; }

        /// <summary>
        /// Stays hidden unless InitializeAsync finds the preview outside a valid scope; it then
        /// becomes the only visible property.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false), WidgetType("TextBlock"), NotMappedProperty]
        public System.Activities.DesignViewModels.DesignProperty NoScopeMessage { get; set; }

        /// <summary>
        /// Handed to the flat target as ApplicationScopeSelector, which fills it in
        /// UpdateApplicationScopeSelection.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.IndicateInBrowserTab)), LocalizedDescription(nameof(Resources.IndicateInBrowserTabDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 0, ColumnIdx = 0), WidgetType("Dropdown"), NotMappedProperty]
        public DesignProperty<ScopeInfo> SelectScope { get; set; }

        /// <summary>
        /// Also passed to the flat target; InitializeAsync further hides it when the activity's
        /// target mode is None.
        /// </summary>
        [LocalizedDisplayName(nameof(Resources.TargetMenuIndicateNoShortcut))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, RowIdx = 1, ColumnIdx = 0), WidgetType("ActionButton"), NotMappedProperty]
        public System.Activities.DesignViewModels.DesignProperty IndicateTarget { get; set; }

        /// <summary>
        /// Shares row 1, column 0 with IndicateTarget and ObjectRepositoryTarget; its visibility is
        /// also ANDed with the target mode check.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 1, ColumnIdx = 0), NotMappedProperty, WidgetType("Image")]
        public DesignProperty<string> TargetImage { get; set; }
        /// <summary>
        /// Becomes visible with a "Target" widget only when IsObjectRepositoryWidgetSupported
        /// returns true; otherwise it stays hidden.
        /// </summary>
        [DesignProperty(IsPrincipal = true, IsVisible = false, RowIdx = 1, ColumnIdx = 0), NotMappedProperty]
        public DesignProperty<string> ObjectRepositoryTarget { get; set; }

        /// <summary>
        /// Specifies the time that the activity should wait before interacting with the element in the user interface
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTimings))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayBefore))]
        [LocalizedDescription(nameof(Resources.PropertyDelayBeforeDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 0)]
        public DesignInArgument<double> DelayBefore { get; set; }

        /// <summary>
        /// Specifies the time that the activity should wait after interacting with the element in the user interface
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTimings))]
        [LocalizedDisplayName(nameof(Resources.PropertyDelayAfter))]
        [LocalizedDescription(nameof(Resources.PropertyDelayAfterDescription))]
        [DefaultValue(null)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 1)]
        public virtual DesignInArgument<double> DelayAfter { get; set; }

        /// <summary>
        /// Not mapped to the activity directly; it is handed to the flat target view model together
        /// with IsResponsiveProp.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTimings))]
        [LocalizedDisplayName(nameof(Resources.PropertyWaitForReady))]
        [LocalizedDescription(nameof(Resources.PropertyWaitForReadyDescription))]
        [NotMappedProperty]
        [DesignProperty(RowIdx = 2, ColumnIdx = 0)]
        public DesignInArgument<NWaitForReady> WaitForReadyProp { get; set; }

        /// <summary>
        /// Assigned the same instance as FlatTargetViewModel as the last step of a successful
        /// InitializeAsync.
        /// </summary>
        internal FlatTargetWithAnchorsViewModel ActiveFlatTargetViewModel { get; set; }

        /// <summary>
        /// Not mapped; its value flows through the flat target view model that receives it.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.PropertyIsResponsive))]
        [LocalizedDescription(nameof(Resources.PropertyIsResponsiveDescription))]
        [DefaultValue(false)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 0), NotMappedProperty]
        public DesignProperty<bool> IsResponsiveProp { get; set; }

        /// <summary>
        /// ConfigurePropertiesAsync sets up its data source with the two values None and Visible.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.PropertyCheckVisibility))]
        [LocalizedDescription(nameof(Resources.PropertyCheckVisibilityDescription))]
        [DefaultValue(NElementVisibility.None)]
        [DesignProperty(RowIdx = 0, ColumnIdx = 1), NotMappedProperty]
        public DesignProperty<NElementVisibility> VisibilityProp { get; set; }

        #region Target Preview Properties

        /// <summary>
        /// This and the selector properties below are hidden and not mapped;
        /// CreateFlatTargetViewModel hands each of them to the flat target.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.PropertySearchSteps))]
        [LocalizedDescription(nameof(Resources.PropertySearchStepsDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
        [DefaultValue(WebTargetSearchSteps.None), NotMappedProperty]
        public DesignProperty<WebTargetSearchSteps> SearchSteps { get; set; }

        /// <summary>
        /// Bound to the flat target's ScopeSelector.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.PropertyScopeSelector))]
        [LocalizedDescription(nameof(Resources.PropertyScopeSelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 2, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> ScopeSelector { get; set; }

        /// <summary>
        /// Bound to the flat target's FullSelector.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.LabelStrictSelector))]
        [LocalizedDescription(nameof(Resources.PropertySelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 3, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> FullSelector { get; set; }

        /// <summary>
        /// Bound to the flat target's FuzzySelector.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTarget))]
        [LocalizedDisplayName(nameof(Resources.PropertyFuzzyPartialSelector))]
        [LocalizedDescription(nameof(Resources.PropertyFuzzyPartialSelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 4, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> FuzzySelector { get; set; }

        /// <summary>
        /// The offset group uses rows 90 and 91, so it sorts after the lower-numbered rows of the
        /// Options category.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyClickOffset))]
        [LocalizedDescription(nameof(Resources.PropertyClickOffsetDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 90, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignProperty<bool> EnableOffsetPoint { get; set; }

        /// <summary>
        /// Passed as the flat target's AnchoringPoint.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyOffsetPosition))]
        [LocalizedDescription(nameof(Resources.PropertyOffsetPositionDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 90, ColumnIdx = 1)]
        [NotMappedProperty]
        public DesignProperty<NPosition> AnchoringPoint { get; set; }

        /// <summary>
        /// Passed as OffsetX; it pairs with OffsetY in row 91.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyOffsetX))]
        [LocalizedDescription(nameof(Resources.PropertyOffsetXDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 91, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<int> OffsetX { get; set; }

        /// <summary>
        /// Passed as OffsetY.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyOffsetY))]
        [LocalizedDescription(nameof(Resources.PropertyOffsetYDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 91, ColumnIdx = 1)]
        [NotMappedProperty]
        public DesignInArgument<int> OffsetY { get; set; }

        /// <summary>
        /// The three anchor groups share one layout. Categories are numbered 1 to 3 while
        /// properties and AnchorIndex run from 0 to 2, so Anchor0 is shown under
        /// CategoryTargetAnchor1.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor1))]
        [LocalizedDisplayName(nameof(Resources.PropertySearchSteps))]
        [LocalizedDescription(nameof(Resources.PropertySearchStepsDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 0, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignProperty<WebTargetSearchSteps> Anchor0SearchSteps { get; set; }

        /// <summary>
        /// Becomes FullSelector of the anchor with index 0.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor1))]
        [LocalizedDisplayName(nameof(Resources.LabelStrictSelector))]
        [LocalizedDescription(nameof(Resources.PropertySelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor0FullSelector { get; set; }

        /// <summary>
        /// Becomes FuzzySelector of the anchor with index 0.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor1))]
        [LocalizedDisplayName(nameof(Resources.PropertyFuzzyPartialSelector))]
        [LocalizedDescription(nameof(Resources.PropertyFuzzyPartialSelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 2, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor0FuzzySelector { get; set; }

        /// <summary>
        /// Second anchor group, built as the anchor with index 1.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor2))]
        [LocalizedDisplayName(nameof(Resources.PropertySearchSteps))]
        [LocalizedDescription(nameof(Resources.PropertySearchStepsDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 0, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignProperty<WebTargetSearchSteps> Anchor1SearchSteps { get; set; }

        /// <summary>
        /// Becomes FullSelector of the anchor with index 1.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor2))]
        [LocalizedDisplayName(nameof(Resources.LabelStrictSelector))]
        [LocalizedDescription(nameof(Resources.PropertySelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor1FullSelector { get; set; }

        /// <summary>
        /// Becomes FuzzySelector of the anchor with index 1.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor2))]
        [LocalizedDisplayName(nameof(Resources.PropertyFuzzyPartialSelector))]
        [LocalizedDescription(nameof(Resources.PropertyFuzzyPartialSelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 2, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor1FuzzySelector { get; set; }

        /// <summary>
        /// Third anchor group, built as the anchor with index 2.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor3))]
        [LocalizedDisplayName(nameof(Resources.PropertySearchSteps))]
        [LocalizedDescription(nameof(Resources.PropertySearchStepsDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 0, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignProperty<WebTargetSearchSteps> Anchor2SearchSteps { get; set; }

        /// <summary>
        /// Becomes FullSelector of the anchor with index 2.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor3))]
        [LocalizedDisplayName(nameof(Resources.LabelStrictSelector))]
        [LocalizedDescription(nameof(Resources.PropertySelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 1, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor2FullSelector { get; set; }

        /// <summary>
        /// Becomes FuzzySelector of the anchor with index 2.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryTargetAnchor3))]
        [LocalizedDisplayName(nameof(Resources.PropertyFuzzyPartialSelector))]
        [LocalizedDescription(nameof(Resources.PropertyFuzzyPartialSelectorDescription))]
        [DesignProperty(IsVisible = false, RowIdx = 2, ColumnIdx = 0)]
        [NotMappedProperty]
        public DesignInArgument<string> Anchor2FuzzySelector { get; set; }

        #endregion

        /// <summary>
        /// Logs the mode and awaits the indicate helper. Any exception is traced and turned into
        /// false, so callers see an error and a plain false result the same way.
        /// </summary>
        public async Task<bool> OnIndicateTarget(IndicateMode mode = IndicateMode.Default)
        {
            try
            {
                Logger.Debug?.Write($"Indicating {mode}");
                return await _portableIndicate.Indicate(mode);
            }
            catch (Exception ex)
            {
                ex.Trace(TraceEventType.Error);
                return false;
            }
        }

        /// <summary>
        /// A null ActivityOptions, or a null flag, does not count as unsupported, because null ==
        /// false is false; only an explicit false returns false. After that, the "TargetWidgets"
        /// feature must be reported as supported.
        /// </summary>
        public bool IsObjectRepositoryWidgetSupported()
        {
            if (ActivityOptions?.IsObjectRepositorySupported == false)
                return false;

            if (!Resolver.Get<IWidgetSupportInfoService>().IsWidgetFeatureSupported("TargetWidgets"))
                return false;

            return true;
        }

        /// <summary>
        /// Order matters here: the factories are needed by CreatePreviewViewModel, the preview by
        /// CreateFlatTargetViewModel, and both by the indicate helper. On failure the exception is
        /// logged and rethrown.
        /// </summary>
        protected override async ValueTask InitializeAsync()
        {
            try
            {
                // Assume a valid scope until the scope check below proves otherwise.
                IsValidScope = true;

                ComponentFactory = Resolver.Get<IPortableComponentFactory>();
                ObjectRepositoryFactory = Resolver.Get<IPortableObjectRepositoryFactory>();
                _browserTabsService = Resolver.Get<IBrowserTabsService>();
                _platformInfo = Resolver.Get<IPlatformInfo>();
                // CreatePreviewViewModel calls CreateTargetPreview and
                // GetObjectRepositoryViewModel, which use ComponentFactory and
                // ObjectRepositoryFactory, so both must be resolved first.
                TargetPreviewViewModel = CreatePreviewViewModel(ModelItem);

                // CreateFlatTargetViewModel calls GetTargetDisplayOptions, which reads
                // TargetPreviewViewModel, so the preview must be assigned before this call.
                FlatTargetViewModel = CreateFlatTargetViewModel(TargetPreviewViewModel);
                // The cast holds for previews made by CreateTargetPreview, which returns a
                // BaseTargetPreviewViewModel.
                InitializeObjectRepositoryTargetWidgetIfPossible(ObjectRepositoryTarget, (BaseTargetPreviewViewModel)TargetPreviewViewModel, FlatTargetViewModel);


                // The flat target is initialized first, then the derived-class hook runs, and only
                // then are the properties filled from the target, so the hook can adjust the flat
                // target before values are read.
                FlatTargetViewModel.Initialize();
                InitFlatTargetViewModel();
                FlatTargetViewModel.UpdatePropertiesFromTarget();

                // The helper is built from this view model once the preview and flat target exist,
                // and it is awaited before the scope check.
                _portableIndicate = Resolver.Get<IPortableIndicateFactory>().Create(this);
                await _portableIndicate.Initialize();

                // Outside a valid scope every property is hidden, only the message is shown, and
                // the indicate button is reset with a null selector.
                if (!TargetPreviewViewModel.InsideValidScopeOrLoose())
                {
                    PropertyInitialization.SetVisibility(this, visible: false);

                    NoScopeMessage.IsVisible = true;

                    IsValidScope = false;

                    FlatTargetViewModel.UpdateIndicateButton(null);
                }
                else
                {
                    // Inside a scope whose current value is an NApplicationCard, the indicate
                    // button is seeded with that card's target app selector, which may be null.
                    if (TargetPreviewViewModel.CurrentScope?.ScopeModelItem?.GetCurrentValue() is NApplicationCard nac)
                        FlatTargetViewModel.UpdateIndicateButton(nac.TargetApp?.Selector);
                }

                // The &= keeps a property hidden if it already is. For example, after the
                // invalid-scope branch hid everything, these stay false whatever the target mode
                // is. With target mode None all four are hidden; the element arguments also need
                // their input or output support flag.
                IndicateTarget.IsVisible &= ActivityOptions.TargetMode != TargetRequireMode.None;
                TargetImage.IsVisible &= ActivityOptions.TargetMode != TargetRequireMode.None;
                InUiElement.IsVisible &= ActivityOptions.TargetMode != TargetRequireMode.None && ActivityOptions.IsInputElementSupported;
                OutUiElement.IsVisible &= ActivityOptions.TargetMode != TargetRequireMode.None && ActivityOptions.IsOutputElementSupported;

                // Reached only when nothing above threw.
                ActiveFlatTargetViewModel = FlatTargetViewModel;

            }
            catch (Exception ex)
            {
                // Logged to both the logger and the trace, then rethrown so the caller still sees
                // the failure.
                Logger.Exception(ex);
                System.Diagnostics.Trace.TraceError(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// The property name defaults to "Target" when none is given. The object repository view
        /// model is attached before the ModelItem is set. The final cast throws if the created
        /// preview does not implement IPortableTargetPreviewViewModel.
        /// </summary>
        protected IPortableTargetPreviewViewModel CreatePreviewViewModel(ModelItem modelItem, string targetPropName = default)
        {
            var preview = CreateTargetPreview();
            preview.TargetPropertyName = targetPropName ?? "Target";
            preview.ObjectContainerViewModel = GetObjectRepositoryViewModel(preview);
            preview.ModelItem = modelItem;
            return (IPortableTargetPreviewViewModel)preview;
        }

        /// <summary>
        /// Derived classes can override this to supply a different object repository view model for
        /// a preview.
        /// </summary>
        protected virtual LibraryObjectContainerViewModel GetObjectRepositoryViewModel(BaseTargetPreviewViewModel targetPreviewViewModel)
        {
            return ObjectRepositoryFactory.GetTargetObjectRepositoryViewModel(this, targetPreviewViewModel);
        }

        /// <summary>
        /// Empty hook, called between FlatTargetViewModel.Initialize and
        /// UpdatePropertiesFromTarget.
        /// </summary>
        protected virtual void InitFlatTargetViewModel()
        {

        }

        /// <summary>
        /// When the widget is not supported, the given property is only hidden. Otherwise it gets a
        /// "Target" widget and an object repository handler linking the given preview and flat
        /// target.
        /// </summary>
        protected void InitializeObjectRepositoryTargetWidgetIfPossible(DesignProperty<string> targetProperty,
                                                              BaseTargetPreviewViewModel targetPreviewViewModel,
                                                              FlatTargetWithAnchorsViewModel flatTargetViewModel)
        {
            if (!IsObjectRepositoryWidgetSupported())
            {
                targetProperty.IsVisible = false;
                return;
            }

            targetProperty.IsVisible = true;
            targetProperty.Widget = new DefaultWidget { Type = "Target" };
            targetProperty.RegisterService<IObjectRepositoryHandler>(new TargetActivityObjectRepositoryIntegration(targetPreviewViewModel, flatTargetViewModel));
        }

        /// <summary>
        /// Default preview comes from the component factory; overriding it also changes what
        /// CreatePreviewViewModel builds.
        /// </summary>
        protected virtual BaseTargetPreviewViewModel CreateTargetPreview()
        {
            return ComponentFactory.CreateTargetPreview();
        }

        /// <summary>
        /// Example: with target mode None inside a valid scope, IsVisible is false while
        /// CanSelectScope is true; outside a valid scope both are false.
        /// </summary>
        protected virtual TargetDisplayOptions GetTargetDisplayOptions()
        {
            var isValidScope = TargetPreviewViewModel.InsideValidScopeOrLoose();

            return new TargetDisplayOptions
            {
                IsVisible = ActivityOptions.TargetMode != TargetRequireMode.None && isValidScope,
                CanSelectScope = isValidScope,
                CanHaveOffsetPoint = ActivityOptions.IsOffsetPointEnabled,
            };
        }
        /// <summary>
        /// Builds the flat target under the property name "Target", binding the design properties
        /// declared above, including one FlatAnchorViewModel per anchor index 0 to 2.
        /// </summary>
        protected virtual FlatTargetWithAnchorsViewModel CreateFlatTargetViewModel(IPortableTargetPreviewViewModel portableTargetPreviewViewModel)
        {
            return new FlatTargetWithAnchorsViewModel("Target", portableTargetPreviewViewModel, this)
            {
                DisplayOptions = GetTargetDisplayOptions(),
                ApplicationScopeSelector = SelectScope,
                ScopeSelector = ScopeSelector,
                FullSelector = FullSelector,
                FuzzySelector = FuzzySelector,
                SearchSteps = SearchSteps,

                IsResponsiveProp = IsResponsiveProp,
                WaitForReadyProp = WaitForReadyProp,

                AnchoringPoint = AnchoringPoint,
                EnableOffsetPoint = EnableOffsetPoint,
                OffsetX = OffsetX,
                OffsetY = OffsetY,
                VisibilityProp = VisibilityProp,
                IndicateTarget = IndicateTarget,
                TargetImage = TargetImage,
                ObjectRepositoryTarget = ObjectRepositoryTarget,

                Anchor0 = new FlatAnchorViewModel
                {
                    AnchorIndex = 0,
                    FullSelector = Anchor0FullSelector,
                    FuzzySelector = Anchor0FuzzySelector,
                    SearchSteps = Anchor0SearchSteps
                },
                Anchor1 = new FlatAnchorViewModel
                {
                    AnchorIndex = 1,
                    FullSelector = Anchor1FullSelector,
                    FuzzySelector = Anchor1FuzzySelector,
                    SearchSteps = Anchor1SearchSteps
                },
                Anchor2 = new FlatAnchorViewModel
                {
                    AnchorIndex = 2,
                    FullSelector = Anchor2FullSelector,
                    FuzzySelector = Anchor2FuzzySelector,
                    SearchSteps = Anchor2SearchSteps
                },
            };
        }

        /// <summary>
        /// The base configuration runs first, then widgets, data sources and placeholders are set;
        /// the tabs data source receives the services resolved in InitializeAsync.
        /// </summary>
        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();

            // Replaces the default widget with a multiline text block showing the override
            // explanation.
            AlternativeScopeSelectionDescription.Widget = new TextBlockWidget { Multiline = true };
            AlternativeScopeSelectionDescription.Value = Resources.TargetApplicationOverride;

            // The autocomplete queries its entries on demand from the browser tabs data source.
            AlternativeScopeSelection.SupportsDynamicDataSourceQuery = true;
            AlternativeScopeSelection.RegisterService<IDynamicDataSourceBuilder>(new TabsDynamicDataSource(_browserTabsService, _platformInfo));
            AlternativeScopeSelection.Widget.Metadata.Add("ShowDescription", "True");

            NoScopeMessage.Widget = new TextBlockWidget { Multiline = true };
            NoScopeMessage.Value = Resources.PortableScreenScopeRequiredMessage;

            // Limits the visibility choices to the None and Visible values passed here.
            EnumDataSourceBuild.SetupDataSource(VisibilityProp, NElementVisibility.None, NElementVisibility.Visible);

            // Placeholders come from property settings and are formatted as seconds.
            DelayBefore.Placeholder = GetPlaceholder<double>(PropertySettings.Property.DelayBefore, PlaceholderFormatHint.Seconds);
            DelayAfter.Placeholder = GetPlaceholder<double>(PropertySettings.Property.DelayAfter, PlaceholderFormatHint.Seconds);

            // Timeout is declared in the base view model and gets the same seconds placeholder.
            Timeout.Placeholder = GetPlaceholder<double>(PropertySettings.Property.Timeout, PlaceholderFormatHint.Seconds);
        }
    }
}
