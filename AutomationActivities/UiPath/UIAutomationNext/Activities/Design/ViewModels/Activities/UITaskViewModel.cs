/*
 * Designer view model for the UI task activity, which takes a task text and an agent type and
 * returns a string result. InitializeAsync resolves an environment service after the base
 * initialization. ConfigurePropertiesAsync later uses that service together with a one-time
 * initialization flag on the model item. With them it fills in a default agent type on first
 * configuration and reveals two hidden developer properties when an environment switch is on.
 */
using System;
using System.Activities;
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.UIAutomationNext.Activities.Design.Helpers;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    internal class UITaskViewModel : TargetActivityWithInputModeViewModel
    {
        /// <summary>
        /// Set in InitializeAsync; if it is still null during configuration, the developer
        /// properties simply stay hidden.
        /// </summary>
        private IEnvironmentService _environmentService;

        public UITaskViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer()) { }

        public UITaskViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer) { }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyTask))]
        [LocalizedDescription(nameof(Resources.PropertyTaskDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, IsRequired = true, RowIdx = 0, ColumnIdx = 0)]
        public DesignInArgument<string> Task { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryInput))]
        [LocalizedDisplayName(nameof(Resources.PropertyAgentType))]
        [LocalizedDescription(nameof(Resources.PropertyAgentTypeDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, IsRequired = true, RowIdx = 1, ColumnIdx = 0)]
        public DesignInArgument<NUITaskAgentType> AgentType { get; set; }

        /// <summary>
        /// Hidden by its attribute; it is made visible only when the UIPATH_ACTIVITY_DEV_PROPS
        /// switch is enabled.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyCustomConfiguration))]
        [LocalizedDescription(nameof(Resources.PropertyCustomConfigurationDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, IsRequired = false)]
        public DesignInArgument<string> CustomConfiguration { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [LocalizedDisplayName(nameof(Resources.PropertyTaskResult))]
        [LocalizedDescription(nameof(Resources.PropertyTaskResultDescription))]
        [DesignProperty(IsPrincipal = true, IsVisible = true, IsRequired = false)]
        public DesignOutArgument<string> Result { get; set; }

        /// <summary>
        /// Like CustomConfiguration, it is hidden unless the developer switch is enabled; it
        /// declares no display name or description.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOutput))]
        [DesignProperty(IsPrincipal = true, IsVisible = false, IsRequired = false)]
        public DesignOutArgument<string> ExecutionTrace { get; set; }

        protected override async ValueTask InitializeAsync()
        {
            await base.InitializeAsync();

            _environmentService = Resolver.Get<IEnvironmentService>();
        }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();

            // Configure default agent type if supported
            if (ModelItem.ActivityRequiresInitialization())
            {
                var defaultAgentType = ActivityHelper.GetDefaultAgentType(ModelItem);
                // When no default is returned, AgentType keeps its current value, yet the flag is
                // still cleared, so no default is tried again.
                if (defaultAgentType != null)
                {
                    AgentType.Value = InArgument<NUITaskAgentType>.FromValue(defaultAgentType.Value);
                }
                ModelItem.DisableRequiresInitialization();
            }

            // Enable dev props
            if (_environmentService?.IsEnabled("UIPATH_ACTIVITY_DEV_PROPS") == true)
            {
                CustomConfiguration.IsVisible = true;
                ExecutionTrace.IsVisible = true;
            }
        }
    }
}
