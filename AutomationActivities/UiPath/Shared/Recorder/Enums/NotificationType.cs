namespace UiPath.Shared.Recorder.Enums
{
    internal enum NotificationType
    {
        /// <summary>
        /// Info is 0, the type used when none is set.
        /// </summary>
        Info = 0,
        Warning,
    }
}
