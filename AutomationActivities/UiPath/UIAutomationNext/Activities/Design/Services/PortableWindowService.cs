/*
 * Implements the window and message services without any native window handling. Each window
 * operation is a no-op that returns a neutral value. Messages are either logged or passed on to a
 * dialog service. The synchronous Show* calls only write the message to the logger and report that
 * the user made no choice. The Show*Async calls build MessageSettings with default captions and
 * icons and send them through ShowAsync, which shows a dialog only when the injected dialog
 * service reports itself available.
 */
using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Extensions;
using UiPath.OCR.Contracts;
using UiPath.UIAutomationNext.Enums;
using UiPath.UIAutomationNext.UIManager;
using System.Windows;
using Newtonsoft.Json;

using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Activities.Design.Extensions;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Shared.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services
{
    [ExcludeFromCodeCoverage]
    internal class PortableWindowService : IWindowService, IService, IWindowServiceAsync
    {
        /// <summary>
        /// Receives the text of every synchronous message and the verbose trace that ShowAsync
        /// writes for each dialog request.
        /// </summary>
        private readonly IBaseLogger _log;
        /// <summary>
        /// Shows real dialogs. ShowAsync checks IsAvailable before each call, so a null or
        /// unavailable service makes every async call resolve to MessageBoxResult.None.
        /// </summary>
        private readonly IPortableDialogService _dialogService;

        public PortableWindowService(IBaseLogger log, IPortableDialogService dialogService)
        {
            _log = log;
            _dialogService = dialogService;
        }

        public event EventHandler MessageShown;
        public event EventHandler MessageHidden;

        /// <summary>
        /// None of the window members below do anything. Void members return at once, and queries
        /// return false, null, IntPtr.Zero or the point (0,0), so callers see every window as
        /// absent, hidden or not positioned.
        /// </summary>
        public void Maximize(Window window) { }

        public void HideWindow(Window window) { }

        public bool HideMainWindow() => false;

        public void RestoreMainWindow() { }

        public void Restore(Window window) { }

        public void SetTop(Window window) { }

        public void SetTopMost(Window window, bool enable) { }

        public void SetTopMost(Window window) { }

        public void SetBottom(Window window) { }

        public bool IsInForeground(Window window) => false;

        public bool HasHandle(Window window) => false;

        public bool SetWindowPosition(Window window, Point location) => false;

        public bool SetWindowArea(Window window, Point location, Size? windowSize) => false;

        public Rectangle? GetOwnerWindowArea(Window window) => null;

        public IntPtr GetMainWindowHandle() => IntPtr.Zero;

        public bool CenterWindowToOwner(Window window) => false;

        public void SetOwner(Window window) { }

        public Point GetCursorPosition() => new Point();


        public bool IsMaximized(Window window) => false;

        /// <summary>
        /// The synchronous message methods never show UI. The title is ignored and only the message
        /// reaches the logger, at the Info, Warning or Error level that matches the method name.
        /// </summary>
        public void ShowInfo(string message, string title = null)
        {
            _log?.Info?.Write(message);
        }

        public void ShowWarning(string message, string title = null)
        {
            _log?.Warning?.Write(message);
        }

        /// <summary>
        /// enableCopyToClipboard is ignored, so this behaves exactly like the two-argument
        /// overload.
        /// </summary>
        public void ShowWarning(string message, string title, bool enableCopyToClipboard)
        {
            _log?.Warning?.Write(message);
        }

        /// <summary>
        /// The do-not-show-again option is ignored, so the warning is logged on every call.
        /// </summary>
        public void ShowWarning(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null)
        {
            _log?.Warning?.Write(message);
        }

        public void ShowError(string message, string title = null)
        {
            _log?.Error?.Write(message);
        }

        /// <summary>
        /// Exception.ToString includes the type, message and stack trace, so the full trace is
        /// logged at Error level. A null ex throws NullReferenceException here.
        /// </summary>
        public void ShowException(Exception ex, string title = null)
        {
            ShowException(ex.ToString(), title);
        }

        public void ShowException(string message, string title = null)
        {
            _log?.Error?.Write(message);
        }

        /// <summary>
        /// Logs through the logger's Warning extension together with the button labels and always
        /// answers false, so callers always take the "no" path.
        /// </summary>
        public bool ShowQuestion(string message, string title = null, string[] buttonLabels = null)
        {
            BaseLoggerExtensions.Warning(_log, message, buttonLabels);
            return false;
        }

        /// <summary>
        /// Returns None rather than Yes, No or Cancel, so callers must treat the question as
        /// dismissed.
        /// </summary>
        public MessageBoxResult ShowQuestionWithCancel(string message, string title = null, string[] buttonLabels = null)
        {
            _log.Warning?.Write(message);
            return MessageBoxResult.None;
        }

        /// <summary>
        /// Only the message text is logged. The caption, buttons and icon in the settings are
        /// ignored.
        /// </summary>
        public MessageBoxResult Show(IMessageSettings messageSettings)
        {
            _log.Info?.Write(messageSettings.Message);
            return MessageBoxResult.None;
        }

        public MessageBoxResult ShowSaveChangesQuestion(string message = null, string title = null)
        {
            _log.Info?.Write(message);
            return MessageBoxResult.None;
        }

        /// <summary>
        /// Each async variant shows a single OK button with a localized label. A null title falls
        /// back to the localized info caption.
        /// </summary>
        public Task ShowInfoAsync(string message, string title = null)
        {
            return ShowAsync(new MessageSettings
            {
                ButtonLabels = new[] { Properties.UiPath_UIAutomationNext.OK },
                Buttons = MessageBoxButton.OK,
                Caption = title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleInfo,
                Message = message
            });
        }

        /// <summary>
        /// Built the same way as ShowInfoAsync, but with the warning caption and a warning icon.
        /// </summary>
        public Task ShowWarningAsync(string message, string title = null)
        {
            return ShowAsync(new MessageSettings
            {
                ButtonLabels = new[] { Properties.UiPath_UIAutomationNext.OK },
                Buttons = MessageBoxButton.OK,
                Caption = title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleWarning,
                Message = message,
                Icon = MessageBoxImage.Warning
            });
        }

        /// <summary>
        /// Built the same way as ShowInfoAsync, but with the error caption and an error icon.
        /// </summary>
        public Task ShowErrorAsync(string message, string title = null)
        {
            return ShowAsync(new MessageSettings
            {
                ButtonLabels = new[] { Properties.UiPath_UIAutomationNext.OK },
                Buttons = MessageBoxButton.OK,
                Caption = title ?? Properties.UiPath_UIAutomationNext.MessageBoxTitleError,
                Message = message,
                Icon = MessageBoxImage.Error
            });
        }

        /// <summary>
        /// Turns the dialog result into a bool, and only Yes gives true. No, a closed dialog, or
        /// None from an unavailable dialog service all give false. A null buttonLabels is passed
        /// through unchanged.
        /// </summary>
        public async Task<bool> ShowQuestionAsync(string message, string title = null, string[] buttonLabels = null)
        {
            return await ShowAsync(new MessageSettings()
            {
                ButtonLabels = buttonLabels,
                Buttons = MessageBoxButton.YesNo,
                Caption = title?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                Message = message,
                Icon = MessageBoxImage.Question
            }) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Returns the raw result so callers can tell Cancel from No. None means no dialog could be
        /// shown.
        /// </summary>
        public Task<MessageBoxResult> ShowQuestionWithCancelAsync(string message, string title = null, string[] buttonLabels = null)
        {
            return ShowAsync(new MessageSettings()
            {
                ButtonLabels = buttonLabels,
                Buttons = MessageBoxButton.YesNoCancel,
                Caption = title ?? Properties.UiPath_UIAutomationNext.QuestionCaption,
                Message = message,
                Icon = MessageBoxImage.Question
            });
        }

        public Task<MessageBoxResult> ShowAsync(IMessageSettings messageSettings)
        {
            // Serializes the whole settings object to JSON for the verbose log before checking
            // whether a dialog can be shown.
            _log.Verbose?.Write("SHOW MESSAGE BOX: " + JsonConvert.SerializeObject(messageSettings));
            // Comparing IsAvailable with true treats a null service like an unavailable one. In
            // both cases the caller gets an already completed task carrying None instead of
            // waiting on a dialog.
            return _dialogService?.IsAvailable == true
                ? _dialogService?.ShowMessageBox(messageSettings)
                : Task.FromResult(MessageBoxResult.None);
        }
    }
}
