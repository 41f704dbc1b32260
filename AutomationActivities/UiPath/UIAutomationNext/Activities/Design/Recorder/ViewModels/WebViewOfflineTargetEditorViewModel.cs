/*
 * Hosts the offline target editor in a web view dialog and relays its state over a communication
 * channel. The constructor keeps the channel and builds a target editor from it. Initialize gives
 * that channel to each web target view model, registers the event handlers and starts the helper
 * handshake without waiting for it. Cancel and confirm messages from the page set the dialog
 * result to false or true. Dispose removes the subscriptions and disposes the target editor.
 */
using UiPath.UIAutomationNext.Activities.Design.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.ViewModels;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Design.Windows.Contracts;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.Commands.DTOs;
using UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Communication.UIEvents;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.Extensions;

namespace UiPath.UIAutomationNext.Activities.Design.Recorder.ViewModels
{
    /// <summary>
    /// Adds dialog results, new-experience banner events and helper start-up to the base offline
    /// target editor.
    /// </summary>
    internal class WebViewOfflineTargetEditorViewModel : WebTargetOfflineEditorViewModel, IHasCommunicationChannel
    {
        private readonly IFeaturesService _featuresService;
        private readonly IProcessUserSettingsService _processUserSettings;
        private readonly PlatformWeb.Communication.ICommunicationChannel _communicationChannel;
        private readonly WebCommonTargetEditorViewModel _targetEditor;

        public WebViewOfflineTargetEditorViewModel(IServiceResolver serviceResolver, SelectionActivityType selectionActivityType, IVariablesProvider variablesProvider, IProcessUserSettingsService processUserSettings, PlatformWeb.Communication.ICommunicationChannel communicationChannel) : base(serviceResolver, variablesProvider, selectionActivityType)
        {
            _featuresService = serviceResolver.Get<IFeaturesService>();
            _processUserSettings = processUserSettings;

            _communicationChannel = communicationChannel;
            // The target editor is built once from the channel, then used when subscribing in
            // Initialize and disposed in Dispose.
            _targetEditor = GetTargetEditor(_communicationChannel);
        }

        public PlatformWeb.Communication.ICommunicationChannel CommunicationChannel => _communicationChannel;

        public override void Initialize(ITargetAnchorable target)
        {
            base.Initialize(target);

            // OfType passes on only web target view models, and each one gets this editor's
            // channel.
            TargetViewModels.OfType<WebTargetViewModel>().ForEach(vm => vm.CommunicationChannel = CommunicationChannel);

            SubscribeToCommunicationChannel(_communicationChannel, _targetEditor);
            // DoNotAwait lets Initialize return before the web control has loaded; the first
            // commands go out once it has.
            EnsureHelperControlInitializedAsync().DoNotAwait();
        }

        public override void Dispose()
        {
            base.Dispose();
            // The base cleanup runs first, then this editor's channel subscriptions are removed.
            UnsubscribeFromCommunicationChannel(_communicationChannel);

            _communicationChannel.UnRegisterHandler<SelectionCancelEvent>();
            _communicationChannel.UnRegisterHandler<ToggleEnableNewExperienceEvent>();
            _communicationChannel.UnRegisterHandler<DismissNewExperienceBannerEvent>();
            _targetEditor.Dispose();
        }

        protected override void SubscribeToCommunicationChannel(PlatformWeb.Communication.ICommunicationChannel communicationChannel, WebCommonTargetEditorViewModel targetEditor)
        {
            base.SubscribeToCommunicationChannel(communicationChannel, targetEditor);
            // Handlers are keyed by message name; the toggle and dismiss handlers ignore both the
            // message and the channel arguments.
            communicationChannel.RegisterHandler("cancelled.event", OnCanceledSelection);
            communicationChannel.RegisterHandler("toggleEnableNewExperience.event", (_, __) => OnToggleEnableNewExperience());
            communicationChannel.RegisterHandler("dismissNewExperienceBanner.event", (_, __) => OnDismissNewExperienceBanner());
        }

        protected Task OnCanceledSelection(UIAMessage message, PlatformWeb.Communication.ICommunicationChannel communicationChannel)
        {
            // Only a dialog window receives a result; false marks the selection as cancelled, and
            // other window types are left untouched.
            if (Window is IDialogWindow window)
                window.DialogResult = false;
            return Task.CompletedTask;
        }

        protected override async Task OnConfirmedSelection(UIAMessage message, PlatformWeb.Communication.ICommunicationChannel communicationChannel)
        {
            // The base handler completes first, so the confirmed selection is handled before the
            // dialog reports success.
            await base.OnConfirmedSelection(message, communicationChannel);

            if (Window is IDialogWindow window)
                window.DialogResult = true;
        }

        protected override Task ShowEnableNewExperienceMessage()
        {
            // When the new experience is already enabled there is nothing to suggest, so no
            // message is shown.
            if (IsNewExperienceEnabled) return Task.CompletedTask;
            WindowService.ShowInfo(Properties.UiPath_UIAutomationNext.EnableClassicExperienceMessage, Properties.UiPath_UIAutomationNext.EnableNewExperience);
            return Task.CompletedTask;
        }

        private async Task EnsureHelperControlInitializedAsync()
        {
            try
            {
                // A control that does not implement IAsyncInitialized gives no readiness signal,
                // so nothing is sent.
                if (!(Control is IAsyncInitialized control)) return;
                await control.WaitForInitializationAsync();
                var startCommand = GetStartSelectionCommand(WebSelectionHelperHost.WebViewHelperWindow);
                // The banner is visible only when the web view helper feature is on and the user
                // has not dismissed it, e.g. feature on and dismissed false gives true.
                startCommand.IsNewExperienceBannerVisible = _featuresService.EnableSelectionHelperWebView && !_processUserSettings.IsNewExperienceBannerDismissed;
                // The start command goes first, followed by editor and helper refreshes, all after
                // the control reports it is initialized.
                _communicationChannel.Send(startCommand);
                _communicationChannel.Send(GetRefreshEditorCommand());
                _communicationChannel.Send(GetRefreshHelperCommand());
            }
            catch (Exception ex)
            {
                // Initialize does not await this task, so failures are traced here instead of
                // being left unobserved.
                ex.Trace();
            }
        }
    }
}
