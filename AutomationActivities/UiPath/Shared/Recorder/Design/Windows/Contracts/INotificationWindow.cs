/*
 * Window contract for a notification with a message, type, cancel and persistence flags and a
 * toggle button, shown asynchronously with a timeout and a cancellation token.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using UiPath.Shared.Recorder.Contracts;
using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Design.Windows.Contracts
{
    internal interface INotificationWindow : IWindow
    {
        event EventHandler<MouseInputEventArgs> WindowMouseUp;

        event EventHandler<KeyboardInputEventArgs> WindowKeyDown;

        event EventHandler<KeyboardInputEventArgs> WindowKeyUp;

        /// <summary>
        /// Size changes arrive as a System.Drawing.Size, not as WindowSizeChangedEventArgs as in
        /// the other window contracts.
        /// </summary>
        event EventHandler<Size> WindowSizeChanged;

        event EventHandler Cancel;

        string Message { get; set; }

        NotificationType Type { get; set; }

        bool IsCancelable { get; set; }

        bool IsPersistent { get; set; }

        NotificationToggleButton ToggleButton { get; set; }

        Task ShowAsync(int timeout, CancellationToken token);
    }
}
