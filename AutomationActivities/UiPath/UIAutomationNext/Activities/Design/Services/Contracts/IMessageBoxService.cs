/*
 * Shows a message box either from an explicit owner, text, caption, buttons and icon, or from a
 * settings object, and returns the WPF result.
 */
using System.Windows;

using UiPath.Shared.Activities.Design.Models.Interfaces;

using Resources = UiPath.UIAutomationNext.Activities.Design.Properties.Resources;

namespace UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

internal interface IMessageBoxService
{
    /// <summary>
    /// Button and icon default to their enum zero values, and buttonLabels defaults to null.
    /// </summary>
    MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button = default, MessageBoxImage icon = default, string[] buttonLabels = null);
    MessageBoxResult Show(IMessageSettings settings);
}
