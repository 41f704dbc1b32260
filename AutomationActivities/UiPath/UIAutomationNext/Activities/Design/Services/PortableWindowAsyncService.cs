/*
 * Implements the window service by sending every message through the message box view model. Each
 * Show helper logs the message at debug level and fills MessageSettings with a resource caption
 * when no title is given, a button set and an icon, then delegates to ShowAsync(IMessageSettings).
 * HideMainWindow reports false and RestoreMainWindow does nothing. A static dictionary remembers,
 * for each DoNotShowAgainOption, whether the user ticked the do-not-show-again box, which
 * suppresses later warnings with that option for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;

using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    /// <inheritdoc />
    internal class PortableWindowAsyncService : IWindowAsyncService, IService
    {
        private readonly IBaseLogger _log;
        private readonly IMessageBoxViewModel _messageBoxModel;

        public PortableWindowAsyncService(IMessageBoxViewModel messageBoxModel, IBaseLogger log)
        {
            _log = log;
            _messageBoxModel = messageBoxModel;
        }

        /// <inheritdoc />
        public bool HideMainWindow()
        {
            // Returns false every time because no window is hidden here.
            return false;
        }

        /// <inheritdoc />
        public void RestoreMainWindow()
        {
            // do nothing
        }

        /// <inheritdoc />
        public Task ShowInfoAsync(string message, string title = null)
        {
            // Debug may be null, and then nothing is written.
            _log.Debug?.Write(message);

            return ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.MessageBoxTitleInfo,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Information,
            });
        }

        /// <inheritdoc />
        public Task ShowWarningAsync(string message, string title = null)
        {
            _log.Debug?.Write(message);

            return ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.MessageBoxTitleWarning,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Warning,
            });
        }

        /// <inheritdoc />
        public Task ShowWarningAsync(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null)
        {
            _log.Debug?.Write(message);

            // Goes to the private overload, which can skip the dialog entirely.
            return ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.MessageBoxTitleWarning,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Warning,
            }, doNotShowAgainOption);
        }

        /// <inheritdoc />
        public Task ShowErrorAsync(string message, string title = null)
        {
            _log.Debug?.Write(message);

            return ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.MessageBoxTitleError,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Error,
            });
        }

        /// <inheritdoc />
        public Task ShowExceptionAsync(Exception ex, string title = null)
        {
            // A null exception leads to a null message.
            return ShowErrorAsync(ex?.ToString(), title);
        }

        /// <inheritdoc />
        public async Task<bool> ShowQuestionAsync(string message, string title = null, string[] buttonLabels = null)
        {
            _log.Debug?.Write(message);

            var result = await ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.QuestionCaption,
                ButtonLabels = buttonLabels,
                Buttons = MessageBoxButton.YesNo,
                Icon = MessageBoxImage.Question
            });
            // Only Yes gives true; No and any other result give false.
            return result == MessageBoxResult.Yes;
        }

        /// <inheritdoc />
        public Task<MessageBoxResult> ShowQuestionWithCancelAsync(string message, string title = null, string[] buttonLabels = null)
        {
            _log.Debug?.Write(message);

            return ShowAsync(new MessageSettings
            {
                Message = message,
                Caption = title ?? Resources.QuestionCaption,
                ButtonLabels = buttonLabels,
                Buttons = MessageBoxButton.YesNoCancel,
                Icon = MessageBoxImage.Question
            });
        }

        /// <inheritdoc />
        public Task<MessageBoxResult> ShowAsync(IMessageSettings messageSettings)
        {
            _log.Debug?.Write(messageSettings.Message);

            // This is the single point where every helper reaches the view model.
            return _messageBoxModel.ShowMessage(messageSettings);
        }

        /// <summary>
        /// Static, so a suppressed option stays suppressed across instances; a missing key means
        /// the warning is still shown.
        /// </summary>
        private static readonly Dictionary<DoNotShowAgainOption, bool> DoNotShowAgainOptions = new();

        private async Task ShowAsync(MessageSettings messageSettings, DoNotShowAgainOption doNotShowAgainOption)
        {
            // TryGetValue leaves doNotShowOption false when the key is missing, so a first-time
            // option always shows.
            DoNotShowAgainOptions.TryGetValue(doNotShowAgainOption, out var doNotShowOption);
            if (doNotShowOption)
            {
                return;
            }

            // The check box is only enabled here, so only warnings that pass an option offer it.
            messageSettings.CheckOptions.Enable = true;
            messageSettings.CheckOptions.Text = Resources.DoNotShowAgain;
            messageSettings.CheckOptions.Tooltip = Resources.DoNotShowAgainDescription;

            await ShowAsync(messageSettings);
            // The state is read after the dialog completes and stored even when the box is left
            // unticked, so false keeps the warning showing next time.
            DoNotShowAgainOptions[doNotShowAgainOption] = messageSettings.CheckOptions.Value;
        }
    }
}
