using System.Windows;
using UiPath.Shared.Activities.Design.Models;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Properties;

namespace UiPath.UIAutomationNext.Activities.Design.Extensions
{
    internal static class NodeValidationStatusExtensions
    {
        /// <summary>
        /// The question that offers to install the extension the element lacks; Yes installs it.
        /// </summary>
        public static IMessageSettings GetExtensionMessageSettings(this INodeValidationStatus status, bool isStudioWeb)
        {
            // The status itself is not read. Only isStudioWeb chooses between the two
            // missing-extension messages; the caption and the Yes/No warning buttons are fixed.
            return new MessageSettings
            {
                Buttons = MessageBoxButton.YesNo,
                Icon = MessageBoxImage.Warning,
                Caption = UiPath_UIAutomationNext.MessageBoxTitleWarning,
                Message = isStudioWeb ? UiPath_UIAutomationNext.SWMissingExtension : UiPath_UIAutomationNext.SDMissingExtension,
            };
        }
    }
}
