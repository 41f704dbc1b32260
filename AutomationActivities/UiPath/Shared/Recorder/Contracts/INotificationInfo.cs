using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// What a notification window shows: its message, kind, and how long and where it stays.
    /// </summary>
    internal interface INotificationInfo
    {
        string Message { get; }

        /// <summary>
        /// Milliseconds before the notification closes by itself; 0 keeps it open.
        /// </summary>
        int Timeout { get; }

        NotificationType NotificationType { get; }

        /// <summary>
        /// Vertical place on the screen, from 0 (top) to 1 (bottom).
        /// </summary>
        double VerticalRatio { get; }

        bool IsCancelable { get; }

        bool IsPersistent { get; }

        NotificationToggleButton ToggleButton { get; }
    }
}
