using System.Windows;
using UiPath.Shared.Activities.Design;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.Services;

/// <summary>
/// Shows the designers' message box; callers are on the dispatcher thread.
/// </summary>
internal class MessageBoxService : IMessageBoxService
{
    public MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button = default, MessageBoxImage icon = default, string[] buttonLabels = null)
    {
        // Left unset, button and icon take their enums' zero values, which are OK and None.
        return Show(new MessageSettings
        {
            Owner = owner,
            Message = message,
            Caption = caption,
            Buttons = button,
            Icon = icon,
            ButtonLabels = buttonLabels,
        });
    }

    public MessageBoxResult Show(IMessageSettings settings)
    {
        // Buttons and owner go to the constructor. The rest of the settings reach the box through
        // ShowDialog.
        return new MessageBoxEx(settings.Buttons, settings.Owner).ShowDialog(settings);
    }
}
