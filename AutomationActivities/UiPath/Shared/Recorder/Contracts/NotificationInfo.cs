using UiPath.Shared.Recorder.Enums;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// Defaults: a timeout of 0 keeps it open, 0.5 places it mid-screen, it is cancelable and not
    /// persistent, and it has no toggle.
    /// </summary>
    internal class NotificationInfo : INotificationInfo
    {
        public NotificationInfo(string message, int timeout = 0)
        {
            Message = message;
            Timeout = timeout;
        }

        public string Message { get; }

        public int Timeout { get; }

        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// On the 0-to-1 scale, 0.5 is the middle of the screen.
        /// </summary>
        public double VerticalRatio { get; set; } = 0.5;

        public bool IsCancelable { get; set; } = true;

        public bool IsPersistent { get; set; }

        public NotificationToggleButton ToggleButton { get; set; }
    }
}
