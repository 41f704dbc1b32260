/*
 * View model for browser activities that reuses the target-activity base but hides the
 * target-related UI. Target display options are invisible, and once base initialization finishes,
 * the indicate-target, target-image and UI-element input and output properties are hidden. The
 * single-argument constructor picks the platform initializer from the current host.
 */
using System;
using System.Activities.DesignViewModels;
using System.Threading.Tasks;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Utils;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Activities.Base
{
    internal class BrowserActivityViewModel : TargetActivityViewModel
    {
        /// <inheritdoc />
        public BrowserActivityViewModel(IDesignServices services)
            : this(services, PlatformInitializer.CreatePlatformInitializer())
        {
        }

        /// <inheritdoc />
        public BrowserActivityViewModel(
            IDesignServices services,
            IPlatformInitializer platformInitializer) :
            base(services, platformInitializer)
        {
        }

        /// <inheritdoc />
        protected override TargetDisplayOptions GetTargetDisplayOptions()
        {
            return new TargetDisplayOptions { IsVisible = false };
        }

        /// <inheritdoc />
        protected override async ValueTask InitializeAsync()
        {
            await base.InitializeAsync();

            // These flags are set after the base call, so they override whatever visibility the
            // base initialization left.
            IndicateTarget.IsVisible = false;
            TargetImage.IsVisible = false;
            InUiElement.IsVisible = false;
            OutUiElement.IsVisible = false;
        }
    }
}
