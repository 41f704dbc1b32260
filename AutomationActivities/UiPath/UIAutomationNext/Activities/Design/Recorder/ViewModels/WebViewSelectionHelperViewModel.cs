/*
 * Extends the web selection helper with a simulated mode that the web page switches on and off.
 * When the page reports a hover change over the simulated area, OnHover records the new state and
 * asks the driver descriptor provider to update the helper's simulate mode. IsSimulated exposes
 * that state. While simulated, mouse clicks are turned into points relative to the helper area and
 * sent as simulate-click commands over the channel. The hover handler is registered in Initialize
 * and removed in Dispose.
 */
using System.Drawing;
using System.Threading.Tasks;
using UiPath.Semantic.Activities.Contracts.Services;
using UiPath.Semantic.Activities.Contracts.Wingman;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;
using UiPath.Shared.Recorder.Main.Contracts;
using UiPath.Shared.Recorder.Services.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using UiPath.UIAutomationNext.Activities.Design.Recorder.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Contracts.ActivityActions;
using UiPath.UIAutomationNext.Logger;
using UiPath.Shared.Recorder.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    /// <summary>
    /// Web view variant of the selection helper that forwards clicks to the page while the page
    /// reports a simulated-area hover.
    /// </summary>
    internal class WebViewSelectionHelperViewModel : WebSelectionHelperViewModel
    {
        /// <summary>
        /// Last hover state reported by the page; false until the first hover event arrives.
        /// </summary>
        private bool _isSimulated;
        /// <summary>
        /// Every dependency is passed to the base constructor unchanged.
        /// </summary>
        public WebViewSelectionHelperViewModel(
            ISelectionInteraction selectionInteraction,
            ISelectionActions selectionActions,
            ISelection selection,
            IDriverDescriptorProvider driverDescriptorProvider,
            IProcessService processService,
            IUserSettingsService settingsService,
            IDispatcherService dispatcherService,
            IStudioService studioService,
            ITargetingMethodsService targetingMethodsService,
            IDriverAsyncBrowserService driverAsyncBrowserService,
            ICommunicationChannel communicationChannel,
            ITaggedLogger logger,
            IExtractorService domExtractor,
            IPromptToActivitiesGeneratorService stepsGenerator,
            IDomainParserService domainParserService,
            IUIATelemetryService telemetryService,
            IActivityActionService actionService,
            IFeaturesService featuresService,
            IProcessUserSettingsService processUserSettings) : base(selectionInteraction, selectionActions, selection, driverDescriptorProvider, processService, settingsService, dispatcherService, studioService, targetingMethodsService, driverAsyncBrowserService, communicationChannel, logger, domExtractor, stepsGenerator, domainParserService, telemetryService, actionService, featuresService, processUserSettings)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Hover events from the page drive the simulated state held in _isSimulated.
            CommunicationChannel.RegisterHandler<SimulatedAreaHoverEvent>(OnHover);
        }

        public override void Dispose()
        {
            base.Dispose();
            CommunicationChannel.UnRegisterHandler<SimulatedAreaHoverEvent>();
        }

        public override bool IsSimulated => _isSimulated;

        public override void MouseClick(MouseInputEventArgs args)
        {
            // Outside simulated mode this override sends nothing.
            if (!IsSimulated)
                return;

            CommunicationChannel.Send(GetSimulateClickCommand(args));
        }

        private Task OnHover(UIAMessage message, SimulatedAreaHoverEvent payload, PlatformWeb.Communication.ICommunicationChannel channel)
        {
            // An event that repeats the current hover value, or any event while selection is
            // closing, changes nothing, so the provider is asked to update only on a real change.
            if (payload.Hover == _isSimulated ||
                SelectionInteraction.IsClosing) return Task.CompletedTask;
            _isSimulated = payload.Hover;
            // The provider's update task is returned to the channel that invoked the handler.
            return DriverDescriptorProvider.UpdateHelperSimulateModeAsync();
        }

        private SimulateClickCommand GetSimulateClickCommand(MouseInputEventArgs args)
        {
            var point = args.MousePosition;
            // Subtracting the area's origin makes the point relative to the helper area, e.g. a
            // mouse at (500, 300) with Area at (400, 200) gives (100, 100); the Area coordinates
            // are cast to int first.
            point.Offset(-(int)Area.X, -(int)Area.Y);

            return new SimulateClickCommand
            {
                Point = PointDto.FromPoint((PointF)point),
            };
        }
    }
}
