/*
 * Designer view model for the set-value activity. It adds a required string Value and a validation
 * switch, on layout rows 2 and 3, to the inherited target-with-input-mode properties. After the
 * base configuration it blanks the target image caption and hides the interaction mode.
 */
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    internal class SetValueViewModel : TargetActivityWithInputModeViewModel
    {
        /// <summary>
        /// Uses the default platform initializer from
        /// PlatformInitializer.CreatePlatformInitializer; the second overload lets a caller pass
        /// its own.
        /// </summary>
        public SetValueViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer()) { }

        public SetValueViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer) { }

        [LocalizedDisplayName(nameof(Resources.PropertyValue))]
        [LocalizedDescription(nameof(Resources.PropertyValueDescription))]
        [DesignProperty(IsPrincipal = true, IsRequired = true, IsVisible = true, RowIdx = 2, ColumnIdx = 0)]
        public DesignInArgument<string> Value { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyEnableValidation))]
        [LocalizedDescription(nameof(Resources.PropertyEnableValidationDescription))]
        [DesignProperty(IsPrincipal = true, RowIdx = 3, ColumnIdx = 0)]
        public DesignProperty<bool> EnableValidation { get; set; }
 
        protected override async ValueTask ConfigurePropertiesAsync()
        {
            await base.ConfigurePropertiesAsync();

            // Runs only after the awaited base configuration; the caption is set to an empty
            // string rather than null.
            TargetImage.DisplayName = string.Empty;
            InteractionMode.IsVisible = false;
        }
    }
}
