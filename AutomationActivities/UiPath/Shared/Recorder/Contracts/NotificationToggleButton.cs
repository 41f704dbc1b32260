using System;

namespace UiPath.Shared.Recorder.Contracts
{
    /// <summary>
    /// A toggle shown on a notification; Toggled gets the new state.
    /// </summary>
    internal class NotificationToggleButton
    {
        public string Text { get; set; }

        public bool IsChecked { get; set; }

        public Action<bool> Toggled { get; set; }
    }
}
