using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Models;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using Resources = UiPath.UIAutomationNext.Properties.UiPath_UIAutomationNext;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// The message boxes of the Windows designers, shown on the dispatcher over Studio's main window
/// without blocking the caller.
/// </summary>
internal class WindowAsyncService : IWindowAsyncService
{
    /// <summary>
    /// The "do not show again" choices, for the life of the process.
    /// </summary>
    private static readonly Dictionary<DoNotShowAgainOption, bool> DoNotShowAgainOptions = new();

    private readonly IStudioWindowService _studioWindowService;
    private readonly IDispatcherService _dispatcherService;
    private readonly IMessageBoxService _messageBoxService;

    public WindowAsyncService(IStudioWindowService studioWindowService, IDispatcherService dispatcherService, IMessageBoxService messageBoxService)
    {
        _studioWindowService = studioWindowService;
        _dispatcherService = dispatcherService;
        _messageBoxService = messageBoxService;
    }

    public Task ShowInfoAsync(string message, string title = null) =>
        ShowAsync(Settings(message, title ?? Resources.MessageBoxTitleInfo, MessageBoxButton.OK, MessageBoxImage.Information));

    public Task ShowWarningAsync(string message, string title = null) =>
        ShowAsync(Settings(message, title ?? Resources.MessageBoxTitleWarning, MessageBoxButton.OK, MessageBoxImage.Warning));

    /// <summary>
    /// This dictionary is separate from WindowService's, so a choice made through one class is not
    /// seen by the other.
    /// </summary>
    public async Task ShowWarningAsync(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null)
    {
        // A missing key reads as false, so the warning is shown.
        DoNotShowAgainOptions.TryGetValue(doNotShowAgainOption, out var doNotShowAgain);
        if (doNotShowAgain)
        {
            return;
        }

        var settings = Settings(message, title ?? Resources.MessageBoxTitleWarning, MessageBoxButton.OK, MessageBoxImage.Warning);
        settings.CheckOptions.Enable = true;
        settings.CheckOptions.Text = Resources.DoNotShowAgain;
        settings.CheckOptions.Tooltip = Resources.DoNotShowAgainDescription;

        await ShowAsync(settings);
        // Stored only after the box closes. Leaving the box unticked stores false, which keeps the
        // warning enabled.
        DoNotShowAgainOptions[doNotShowAgainOption] = settings.CheckOptions.Value;
    }

    public Task ShowErrorAsync(string message, string title = null) =>
        ShowAsync(Settings(message, title ?? Resources.MessageBoxTitleError, MessageBoxButton.OK, MessageBoxImage.Error));

    public Task ShowExceptionAsync(Exception ex, string title = null)
    {
        // A null exception gives a null message, not an exception.
        var settings = Settings(ex?.ToString(), title ?? Resources.MessageBoxTitleException, MessageBoxButton.OK, MessageBoxImage.Error);
        settings.EnableCopyToClipboard = true;
        return ShowAsync(settings);
    }

    public async Task<bool> ShowQuestionAsync(string message, string title = null, string[] buttonLabels = null)
    {
        var settings = Settings(message, title ?? Resources.QuestionCaption, MessageBoxButton.YesNo, MessageBoxImage.Question);
        settings.ButtonLabels = buttonLabels;
        // Only Yes gives true; No or closing the box gives false.
        return await ShowAsync(settings) == MessageBoxResult.Yes;
    }

    public Task<MessageBoxResult> ShowQuestionWithCancelAsync(string message, string title = null, string[] buttonLabels = null)
    {
        var settings = Settings(message, title ?? Resources.QuestionCaption, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        settings.ButtonLabels = buttonLabels;
        return ShowAsync(settings);
    }

    /// <summary>
    /// A box without an owner opens over Studio's main window.
    /// </summary>
    public Task<MessageBoxResult> ShowAsync(IMessageSettings messageSettings)
    {
        return _dispatcherService.InvokeAsync(() =>
        {
            if (messageSettings.Owner == null && messageSettings is MessageSettings settings)
            {
                // Only the concrete MessageSettings type gets a default owner. With no application
                // or main window, Owner stays null.
                settings.Owner = Application.Current?.MainWindow;
            }

            return _messageBoxService.Show(messageSettings);
        });
    }

    /// <summary>
    /// Minimizes Studio's main window; the result comes from the studio window service.
    /// </summary>
    public bool HideMainWindow() => _studioWindowService.Minimize();

    public void RestoreMainWindow() => _studioWindowService.Restore();

    private static MessageSettings Settings(string message, string caption, MessageBoxButton buttons, MessageBoxImage icon) => new()
    {
        Message = message,
        Caption = caption,
        Buttons = buttons,
        Icon = icon,
    };
}
