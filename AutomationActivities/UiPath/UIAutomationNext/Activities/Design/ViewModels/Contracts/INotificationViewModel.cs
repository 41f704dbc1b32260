/*
 * Declares a single awaitable notification call.
 */
using System.Threading.Tasks;
using System.Windows;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface INotificationViewModel
    {
        /// <summary>
        /// icon defaults to Information, timeout to 5000 and toggleButtonLabel to null, so only
        /// message must be given.
        /// </summary>
        Task ShowNotificationAsync(string message, MessageBoxImage icon = MessageBoxImage.Information,
            int timeout = 5000, string toggleButtonLabel = null);
    }
}
