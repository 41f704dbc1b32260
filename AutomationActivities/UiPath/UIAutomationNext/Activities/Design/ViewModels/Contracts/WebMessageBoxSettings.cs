/*
 * Immutable settings for a web message box: title, message, icon, buttons and check options.
 */
using System.Windows;
using UiPath.Shared.Activities.Design.Models;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts;

internal record WebMessageBoxSettings(
    string Title,
    string Message,
    MessageBoxImage Icon,
    MessageBoxButton Buttons,
    MessageCheckOptions CheckOptions);
