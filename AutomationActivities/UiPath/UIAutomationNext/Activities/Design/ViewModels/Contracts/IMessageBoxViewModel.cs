/*
 * Declares an in-view message box: ShowMessage returns an awaitable MessageBoxResult, and
 * IsMessageVisible is settable for binding.
 */
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;

namespace UiPath.UIAutomationNext.Activities.Design.ViewModels.Contracts
{
    internal interface IMessageBoxViewModel
    {
        Task<MessageBoxResult> ShowMessage(IMessageSettings settings);
        bool IsMessageVisible { get; set; }
    }
}
