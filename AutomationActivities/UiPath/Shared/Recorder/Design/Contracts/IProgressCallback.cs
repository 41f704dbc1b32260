/*
 * Gives selection code a way to talk to the user while it works: toasts, warnings, errors,
 * questions and message boxes, and hiding and restoring either the whole UI or only the selection
 * UI. It also gives access to the current applications and the command parameters. These members
 * come on top of those inherited from ISelectionCallback and IShowMessageCallback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Activities.Design.Models.Interfaces;

namespace UiPath.Shared.Recorder.Design.Contracts
{
    internal interface IProgressCallback : ISelectionCallback, IShowMessageCallback
    {
        bool IsUIHidden { get; }

        void ShowToast(string message);

        Task HideToastAsync();

        /// <summary>
        /// level defaults to Warning in both ShowMessageAsync overloads.
        /// </summary>
        Task ShowMessageAsync(string message, MessageLevel level = MessageLevel.Warning);

        Task<MessageBoxResult> ShowMessageAsync(string message, MessageBoxButton buttons, string[] labels, string title = null, MessageLevel level = MessageLevel.Warning);

        Task ShowErrorAsync(string message);

        Task<bool> ShowQuestionAsync(string message, string title = null, string[] labels = null);

        Task HideUI();

        Task RestoreUI();

        Task HideSelectionUI();

        Task RestoreSelectionUI();

        Task SetApplication(IDescriptorElement application);

        IEnumerable<IDescriptorElement> GetApplications();

        Task<bool> IsInViewAsync(IDescriptorElement element);

        IDescriptorCommandParameters GetCommandParameters();
    }
}
