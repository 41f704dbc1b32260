/*
 * Implements the progress, selection and message callback interfaces with members that do nothing.
 * Each method returns a completed task or a fixed default, so any caller that waits on or reads
 * from this callback carries on at once without any window, toast or prompt being shown. The class
 * holds no state, so calls can come in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using UiPath.Shared.Activities.Design.Models.Interfaces;
using UiPath.Shared.Recorder;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Design.Contracts;

namespace UiPath.UIAutomationNext.Activities.Design.PlatformWeb.Services
{
    internal class WebValidationProgressCallback : IProgressCallback, ISelectionCallback, IShowMessageCallback
    {
        public bool IsTopMostEnabled => false;

        public void ShowSimpleToast(string message) { }

        public Task ShowNotificationAsync(string message, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task ShowNotificationAsync(INotificationInfo info, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task CloseToastAsync()
        {
            return Task.CompletedTask;
        }

        public void CloseNotification(bool persistentOnly = false) { }

        /// <summary>
        /// MessageBoxResult.None means no button was chosen, so a caller that looks for OK or Yes
        /// finds neither.
        /// </summary>
        public Task<MessageBoxResult> ShowMessageAsync(IMessageSettings messageSettings)
        {
            return Task.FromResult(MessageBoxResult.None);
        }

        public bool IsUIHidden => false;

        public void ShowToast(string message) { }

        public Task HideToastAsync()
        {
            return Task.CompletedTask;
        }

        public Task ShowMessageAsync(string message, MessageLevel level = MessageLevel.Warning)
        {
            return Task.CompletedTask;
        }

        public Task<MessageBoxResult> ShowMessageAsync(string message, MessageBoxButton buttons, string[] labels, string title = null, MessageLevel level = MessageLevel.Warning)
        {
            return Task.FromResult(MessageBoxResult.None);
        }

        public Task ShowErrorAsync(string message)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every question is answered false, so a caller that asks before going on takes its "no"
        /// path.
        /// </summary>
        public Task<bool> ShowQuestionAsync(string message, string title = null, string[] labels = null)
        {
            return Task.FromResult(false);
        }

        public Task HideUI()
        {
            return Task.CompletedTask;
        }

        public Task RestoreUI()
        {
            return Task.CompletedTask;
        }

        public Task HideSelectionUI()
        {
            return Task.CompletedTask;
        }

        public Task RestoreSelectionUI()
        {
            return Task.CompletedTask;
        }

        public Task SetApplication(IDescriptorElement application)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns an empty sequence rather than null, so enumerating it yields no items instead of
        /// failing.
        /// </summary>
        public IEnumerable<IDescriptorElement> GetApplications()
        {
            return Enumerable.Empty<IDescriptorElement>();
        }

        /// <summary>
        /// Every element is reported as in view, so a caller never takes a path meant for elements
        /// outside the view.
        /// </summary>
        public Task<bool> IsInViewAsync(IDescriptorElement element)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns null, so callers get no command parameters from this callback.
        /// </summary>
        public IDescriptorCommandParameters GetCommandParameters()
        {
            return null;
        }
    }
}
