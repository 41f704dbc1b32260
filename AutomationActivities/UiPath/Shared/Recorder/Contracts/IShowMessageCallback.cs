/*
 * Shows a message box described by IMessageSettings asynchronously and returns the standard result
 * that was chosen.
 */
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;

namespace UiPath.Shared.Recorder.Contracts
{
    internal interface IShowMessageCallback
    {
        Task<MessageBoxResult> ShowMessageAsync(IMessageSettings messageSettings);
    }
}
