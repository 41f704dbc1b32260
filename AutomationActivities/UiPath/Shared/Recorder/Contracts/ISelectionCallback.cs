using System.Threading;
using System.Threading.Tasks;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Toasts and notifications shown over a running selection.
    /// </summary>
    internal interface ISelectionCallback
    {
        bool IsTopMostEnabled { get; }

        void ShowSimpleToast(string message);

        /// <summary>
        /// The string overload carries only the message. Use the INotificationInfo overload for
        /// timeout, type, position or toggle.
        /// </summary>
        Task ShowNotificationAsync(string message, CancellationToken token);

        Task ShowNotificationAsync(INotificationInfo info, CancellationToken token);

        Task CloseToastAsync();

        /// <summary>
        /// By default every notification closes; passing true limits it to persistent ones.
        /// </summary>
        void CloseNotification(bool persistentOnly = false);
    }
}
