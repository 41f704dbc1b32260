/*
 * Designer view model for the fill-form activity. It adds a required data source, edited through
 * the Variable widget, and a validation switch to the target-with-input-mode properties it
 * inherits. Once the base configuration has run, it hides the inherited interaction mode.
 */
using System;
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Properties;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base;
using UiPath.UIAutomationNext.Attributes;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities
{
    internal class FillFormViewModel : TargetActivityWithInputModeViewModel
    {
        /// <summary>
        /// Chains to the two-argument constructor with an initializer built by
        /// PlatformInitializer.CreatePlatformInitializer; the other overload takes one supplied by
        /// the caller.
        /// </summary>
        public FillFormViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer()) { }

        public FillFormViewModel(IDesignServices services, IPlatformInitializer platformInitializer)
            : base(services, platformInitializer) { }

        [LocalizedDisplayName(nameof(Resources.PropertyDataSource))]
        [LocalizedDescription(nameof(Resources.PropertyFillFormDataSourceDescription))]
        [DesignProperty(IsPrincipal = true, IsRequired = true, IsVisible = true, Placeholder = nameof(Resources.PlaceholderDataSource), RowIdx = 1, ColumnIdx = 0)]
        [WidgetType("Variable")]
        public DesignInArgument<object> DataSource { get; set; }

        [LocalizedDisplayName(nameof(Resources.PropertyEnableValidation))]
        [LocalizedDescription(nameof(Resources.PropertyEnableValidationDescription))]
        [DesignProperty(IsPrincipal = true, RowIdx = 2, ColumnIdx = 0)]
        public DesignProperty<bool> EnableValidation { get; set; }

        protected override async ValueTask ConfigurePropertiesAsync()
        {
            // The base configuration is awaited first, so InteractionMode is hidden after the
            // inherited configuration has run, not before it.
            await base.ConfigurePropertiesAsync();
            InteractionMode.IsVisible = false;
        }
    }
}
