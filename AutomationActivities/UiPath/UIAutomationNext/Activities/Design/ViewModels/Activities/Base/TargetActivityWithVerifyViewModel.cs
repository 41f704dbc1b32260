/*
 * Builds the design-time Verify Execution section of a target activity: an on/off toggle, mode,
 * retry and timeout fields, an indicate button and a target image with Indicate and Edit menu
 * actions. The stored VerifyExecutionOptions object in VerifyOptions is the source of truth, and a
 * null value means verification is off. InitializeAsync binds a portable verify-execution view
 * model to that model item, copies the options into the editable fields, and sets which fields are
 * visible. The rules registered in ConfigureRulesAsync carry edits back to the options. Changes
 * raised by the portable view model refresh the image and visibility. The handlers use
 * VerifyExecutionViewModel, so InitializeAsync must have run before any of them fires.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Enums;
using System.Activities.DesignViewModels;
using System.Activities.ViewModels;
using UiPath.UIAutomationNext.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base
{
    abstract class TargetActivityWithVerifyViewModel : TargetActivityWithInputModeViewModel
    {
        /// <summary>
        /// Set only in InitializeAsync and rebound whenever verification is toggled; it is null
        /// before initialization.
        /// </summary>
        protected IPortableVerifyExecutionViewModel VerifyExecutionViewModel { get; private set; }

        /// <summary>
        /// This item and VerifyEdit are menu actions on the verify target image; their visibility
        /// follows whether a verify target exists.
        /// </summary>
        protected ActivityMenuItem VerifyIndicate { get; } = new(nameof(VerifyIndicate), Resources.LabelTargetVerifyIndicate);

        protected ActivityMenuItem VerifyEdit { get; } = new(nameof(VerifyEdit), Resources.LabelTargetVerifyEdit);

        protected TargetActivityWithVerifyViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer)
        {
            // The click handlers are set here, before ConfigurePropertiesAsync attaches the items
            // to the image.
            InitializeVerifyMenuItems();
        }

        /// <summary>
        /// Not mapped to the activity; its value comes from whether VerifyOptions is null. It
        /// starts hidden and is made visible in InitializeAsync only when options already exist.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.PropertyVerifyExecution))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyExecutionDescription))]
        [DesignProperty(IsVisible = false)]
        [NotMappedProperty]
        public DesignProperty<bool> EnableVerifyExecution { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.PropertyDisplayName))]
        [LocalizedDescription(nameof(Resources.PropertyDisplayNameDescription))]
        [DesignProperty(IsVisible = false)]
        [NotMappedProperty]
        public DesignProperty<string> VerifyDisplayName { get; set; }

        /// <summary>
        /// VerifyMode, VerifyRetry and VerifyTimeout are unmapped working copies of fields on
        /// VerifyOptions; UpdateVerifyOptionsFromProps writes them back.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.PropertyVerifyMode))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyModeDescription))]
        [DefaultValue(null)]
        [NotMappedProperty]
        public DesignProperty<NVerifyMode> VerifyMode { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.VerifyExecutionIndicate))]
        [DesignProperty(IsVisible = false)]
        [WidgetType("ActionButton")]
        [NotMappedProperty]
        public System.Activities.DesignViewModels.DesignProperty IndicateVerifyTarget { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [DesignProperty(IsVisible = false)]
        [WidgetType("Image")]
        [NotMappedProperty]
        public DesignProperty<string> VerifyTargetImage { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.PropertyRetry))]
        [LocalizedDescription(nameof(Resources.PropertyRetryDescription))]
        [DefaultValue(null)]
        [WidgetType("NullableBoolean")]
        [NotMappedProperty]
        public DesignInArgument<bool> VerifyRetry { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [LocalizedDisplayName(nameof(Resources.PropertyTimeout))]
        [LocalizedDescription(nameof(Resources.PropertyVerifyTimeoutDescription))]
        [DefaultValue(null)]
        [NotMappedProperty]
        public DesignInArgument<double> VerifyTimeout { get; set; }

        /// <summary>
        /// The mapped property that holds the actual options object edited through the fields
        /// above.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryVerifyExecution))]
        [DesignProperty(IsVisible = false)]
        public DesignProperty<VerifyExecutionOptions> VerifyOptions { get; set; }

        protected override async ValueTask InitializeAsync()
        {
            await base.InitializeAsync();
            var componentFactory = Resolver.Get<IPortableComponentFactory>();
            VerifyExecutionViewModel = componentFactory.CreateVerifyExecutionViewModel();
            // The portable view model is bound to the VerifyOptions model item itself, so its
            // Target reflects the stored options.
            var verifyOptionsProp = ModelItem.Properties.Find(nameof(VerifyOptions));
            VerifyExecutionViewModel.ModelItem = verifyOptionsProp.Value;
            VerifyExecutionViewModel.PropertyChanged += OnVerifyExecutionViewModelPropertyChanged;

            var verifyOptions = VerifyOptions.Value;

            // Example: with no stored options, the toggle is false and stays hidden, the mode
            // shows Disappear, retry and timeout are null, and every verify field is hidden.
            EnableVerifyExecution.Value = verifyOptions is not null;
            if (verifyOptions is not null)
            {
                EnableVerifyExecution.IsVisible = true;
            }

            UpdatePropsFromVerifyOptions(verifyOptions, VerifyExecutionViewModel.Target);
            ShowHideVerifyProps(verifyOptions is not null, VerifyExecutionViewModel.HasTarget);
        }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();
            // Gives the ActionButton widget a value and a converter; the rule on this property
            // starts the indicate flow.
            IndicateVerifyTarget.Value = new();
            IndicateVerifyTarget.Converter = ButtonWidgetTypeConverter.Instance;

            VerifyTargetImage.AddMenuAction(VerifyIndicate);
            VerifyTargetImage.AddMenuAction(VerifyEdit);
        }

        protected override async ValueTask ConfigureRulesAsync()
        {
            await base.ConfigureRulesAsync();
            // Toggling runs OnEnableVerifyExecutionChanged, pressing the button runs the indicate
            // flow, and editing mode, retry or timeout runs UpdateVerifyOptionsFromProps.
            RegisterRuleForProperty(EnableVerifyExecution, OnEnableVerifyExecutionChanged);
            RegisterRuleForProperty(IndicateVerifyTarget, () => OnIndicateVerifyTarget());
            RegisterRuleFor(Props(new System.Activities.DesignViewModels.DesignProperty[] { VerifyMode, VerifyRetry, VerifyTimeout }), UpdateVerifyOptionsFromProps);
        }

        private void InitializeVerifyMenuItems()
        {
            // Both items start the same indicate flow; Edit passes IndicateMode.Edit. Edit stays
            // hidden until a verify target exists.
            VerifyIndicate.Clicked = _ => OnIndicateVerifyTarget();
            VerifyEdit.IsVisible = false;
            VerifyEdit.Clicked = _ => OnIndicateVerifyTarget(IndicateMode.Edit);
        }

        private async Task OnIndicateVerifyTarget(IndicateMode mode = IndicateMode.Default)
        {
            // The active flat target is cleared before the inherited indicate flow runs, so that
            // flow starts with none selected.
            ActiveFlatTargetViewModel = null;
            await OnIndicateTarget(mode);
        }

        private void OnVerifyExecutionViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var verifyTarget = VerifyExecutionViewModel.Target;
            // A null target clears the image; this path shows InformativeScreenshot, while
            // UpdatePropsFromVerifyOptions shows ImageBase64.
            VerifyTargetImage.Value = verifyTarget?.InformativeScreenshot;
            ShowHideVerifyProps(EnableVerifyExecution.Value, verifyTarget is not null);
        }

        private void OnEnableVerifyExecutionChanged()
        {
            if (EnableVerifyExecution.Value)
            {
                // After the preview adds or removes the verification, VerifyOptions is read again
                // from the model item, and the portable view model is rebound to that item.
                FlatTargetViewModel.TargetPreviewViewModel.AddVerification();
            }
            else
            {
                FlatTargetViewModel.TargetPreviewViewModel.RemoveVerification();
            }

            var verifyOptionsProp = ModelItem.Properties.Find(nameof(VerifyOptions));
            // When verification was removed, ComputedValue gives null, so the fields fall back to
            // their defaults and are hidden.
            VerifyOptions.Value = (VerifyExecutionOptions)verifyOptionsProp.ComputedValue;
            VerifyExecutionViewModel.ModelItem = verifyOptionsProp.Value;

            UpdatePropsFromVerifyOptions(VerifyOptions.Value, VerifyExecutionViewModel.Target);
            ShowHideVerifyProps(EnableVerifyExecution.Value, VerifyExecutionViewModel.HasTarget);
        }

        private void UpdateVerifyOptionsFromProps()
        {
            // Needs a non-null VerifyOptions; these three fields are visible only while
            // verification is enabled.
            var verifyOptions = VerifyOptions.Value;
            verifyOptions.Mode = VerifyMode.Value;
            verifyOptions.Retry = VerifyRetry.Value;
            verifyOptions.Timeout = VerifyTimeout.Value;
            // The options object is changed in place, so the change is stored explicitly for the
            // VerifyOptions property.
            StorePropertyChange(VerifyOptions);
        }

        private void UpdatePropsFromVerifyOptions(VerifyExecutionOptions options, ITarget verifyTarget)
        {
            VerifyTargetImage.Value = verifyTarget?.ImageBase64;
            // Mode falls back to Disappear when the options or their Mode are null; Retry and
            // Timeout stay null in that case.
            VerifyMode.Value = options?.Mode ?? NVerifyMode.Disappear;
            VerifyRetry.Value = options?.Retry;
            VerifyTimeout.Value = options?.Timeout;
        }

        private void ShowHideVerifyProps(bool verifyEnabled, bool hasTarget)
        {
            // Example: enabled with no target shows only the indicate button among the target
            // controls; enabled with a target shows the image and hides the button; disabled hides
            // both.
            IndicateVerifyTarget.IsVisible = verifyEnabled && !hasTarget;
            VerifyTargetImage.IsVisible = verifyEnabled && (hasTarget || hasTarget);
            // The menu items depend only on whether a target exists, not on whether verification
            // is enabled.
            VerifyIndicate.IsVisible = hasTarget;
            VerifyEdit.IsVisible = hasTarget;
            VerifyMode.IsVisible = verifyEnabled;
            VerifyRetry.IsVisible = verifyEnabled;
            VerifyTimeout.IsVisible = verifyEnabled;
        }
    }
}
