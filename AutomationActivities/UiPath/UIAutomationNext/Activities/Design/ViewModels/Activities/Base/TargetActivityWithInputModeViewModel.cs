/*
 * Adds two design properties to the target activity view model, Interaction Mode and Healing Agent
 * Behavior, listed in the Options category. Initialization first lets the base class finish, then
 * resolves an IStudioService from the Resolver and keeps it in a field. Property configuration
 * adds nothing beyond the base class.
 */
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Attributes;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Attributes;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using System.Activities.DesignViewModels;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base
{
    abstract class TargetActivityWithInputModeViewModel : TargetActivityViewModel
    {
        private IStudioService _studioService;

        protected TargetActivityWithInputModeViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer)
        {
        }

        /// <summary>
        /// RowIdx 80 and 81 with ColumnIdx 0 put Interaction Mode and Healing Agent Behavior in
        /// consecutive rows of the same column.
        /// </summary>
        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyInteractionMode))]
        [LocalizedDescription(nameof(Resources.PropertyInteractionModeDescription))]
        [DesignProperty(RowIdx = 80, ColumnIdx = 0)]
        public DesignProperty<NChildInteractionMode> InteractionMode { get; set; }

        [LocalizedCategory(nameof(Resources.CategoryOptions))]
        [LocalizedDisplayName(nameof(Resources.PropertyHealingAgentBehaviour))]
        [LocalizedDescription(nameof(Resources.PropertyHealingAgentBehaviourDescription))]
        [DesignProperty(RowIdx = 81, ColumnIdx = 0)]
        public DesignInArgument<NChildHealingAgentBehavior> HealingAgentBehavior { get; set; }

        protected override async ValueTask InitializeAsync()
        {
            // The base initialization is awaited in full before the service is resolved, so the
            // base setup is done when the service is fetched.
            await base.InitializeAsync();
            _studioService = Resolver.Get<IStudioService>();
        }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();
        }
    }
}
