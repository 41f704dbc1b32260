/*
 * Asynchronous message windows for info, warning, error, exception and question prompts, plus
 * hiding and restoring the main window. Titles default to null.
 */
using System.Windows;

using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IWindowAsyncService : IService
{
    Task ShowInfoAsync(string message, string title = null);
    Task ShowWarningAsync(string message, string title = null);
    /// <summary>
    /// This warning overload also takes a do-not-show-again option.
    /// </summary>
    Task ShowWarningAsync(string message, DoNotShowAgainOption doNotShowAgainOption, string title = null);
    Task ShowErrorAsync(string message, string title = null);
    Task ShowExceptionAsync(Exception ex, string title = null);
    /// <summary>
    /// A plain question reduces the answer to a bool, while the cancel variant keeps the full
    /// MessageBoxResult. Both accept custom button labels.
    /// </summary>
    Task<bool> ShowQuestionAsync(string message, string title = null, string[] buttonLabels = null);
    Task<MessageBoxResult> ShowQuestionWithCancelAsync(string message, string title = null, string[] buttonLabels = null);
    Task<MessageBoxResult> ShowAsync(IMessageSettings messageSettings);

    bool HideMainWindow();
    void RestoreMainWindow();
}
